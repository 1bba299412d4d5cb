/*
 * Computes electricity duty by slabs for one account. CalculateElectricityDuty takes the
 * clsGetElectricityDuty in objclsGetED and settles the units to tax in FinalUnits, replacing them
 * with an assessed lamp load for tariff 642. It splits those units over the ED rows with
 * GetEC.Split, then writes ElectricityDuty and both slab lists back before returning the same
 * object.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetElectricityDuty
    {
        /// <summary>
        /// Electricity duty on the units by the tariff's ED slabs (monthly slabs times the billed
        /// months). Street lamps (tariff 642) bill the lamp load: 720 hours a month times the lamp
        /// kW times the load factor, as the validation assesses such accounts.
        /// </summary>
        public GetElectricityDuty CalculateElectricityDuty(GetElectricityDuty objGetElectricityDuty)
        {
            clsGetElectricityDuty c = objGetElectricityDuty.objclsGetED;
            // FinalUnits starts as the metered Units, so every tariff other than 642, and 642 with
            // no LampWatt, is taxed on Units as given.
            c.FinalUnits = c.Units;
            if (c.TariffCode == 642 && c.LampWatt > 0)
            {
                // LampWatt is in watts; e.g. 400 W gives an EDLoad of 0.4 kW.
                c.EDLoad = c.LampWatt / 1000;
                // This overwrites the caller's AverageUnits; e.g. 0.4 kW at LoadFactor 0.5 gives
                // 720 x 0.4 x 0.5 = 144 units a month, and BM 2 makes FinalUnits 288.
                c.AverageUnits = 720 * c.EDLoad * c.LoadFactor;
                c.FinalUnits = c.AverageUnits * c.BM;
            }
            objGetElectricityDuty.lstEDSlabDetails = new List<clsGetElectricityDuty>();
            objGetElectricityDuty.lstEDSlabDetailsTemp = new List<clsGetElectricityDuty>();
            double duty = 0;
            // Scale BM widens each monthly bound by the months: a 0 to 100 slab covers 0 to 200
            // units when BM is 2, and the open top slab takes the rest.
            foreach (double[] part in GetEC.Split(TariffRates.Fetch(c.TariffCode, "ED", Convert.ToDateTime(c.sReadingDate)), c.FinalUnits, c.BM))
            {
                clsGetElectricityDuty slab = new clsGetElectricityDuty { EDUnitsSlab = part[0], EDRateSlab = part[1] };
                // Slab amounts are kept unrounded; only the summed duty is rounded, once, to 2
                // places at the end.
                slab.EDSlabAmount = slab.EDUnitsSlab * slab.EDRateSlab;
                duty = duty + slab.EDSlabAmount;
                objGetElectricityDuty.lstEDSlabDetails.Add(slab);
                // Every slab row, used or not, goes into lstEDSlabDetails; only rows with units go
                // into lstEDSlabDetailsTemp.
                if (slab.EDUnitsSlab > 0)
                {
                    objGetElectricityDuty.lstEDSlabDetailsTemp.Add(slab);
                }
            }
            c.ElectricityDuty = Math.Round(duty, 2);
            return objGetElectricityDuty;
        }
        public List<clsGetElectricityDuty> lstEDSlabDetails { get; set; }
        public List<clsGetElectricityDuty> lstEDSlabDetailsTemp { get; set; }
        public clsGetElectricityDuty objclsGetED { get; set; }
    }

    public class clsGetElectricityDuty
    {
        public string AccountId { get; set; }
        public double AssessedUnits { get; set; }
        public double AverageUnits { get; set; }
        public double BM { get; set; }
        public int ClientCode { get; set; }
        public int Daydiff { get; set; }
        public double dNetConsumption { get; set; }
        public double dNetConsumptionSecondary { get; set; }
        public double dNetGeneration { get; set; }
        public double dOpenAccessConsumed { get; set; }
        public decimal dSubMeterConsumption { get; set; }
        public double dTODMorningBillConsp { get; set; }
        public double dTODNormalBillConsp { get; set; }
        public double dTODOffBillConsp { get; set; }
        public double dTODOnBillConsp { get; set; }
        public decimal dTotalWheeledEnergy { get; set; }
        public double EDLoad { get; set; }
        public double EDRateSlab { get; set; }
        public double EDSlabAmount { get; set; }
        public double EDUnitsSlab { get; set; }
        public double ElectricityDuty { get; set; }
        public string FeederType { get; set; }
        public double FinalUnits { get; set; }
        public double GJ_Units { get; set; }
        public double LampWatt { get; set; }
        public double LoadFactor { get; set; }
        public int LTHT_Flag { get; set; }
        public double MCUnits { get; set; }
        public double MeterConstant { get; set; }
        public int Mtr_Connected { get; set; }
        public int NoofConn { get; set; }
        public double OpenAccessUnits { get; set; }
        public string PreveiousReadingDate { get; set; }
        public string sCurMnthMeterStatus { get; set; }
        public string sReadingDate { get; set; }
        public string sTariff { get; set; }
        public string TariffCategory { get; set; }
        public int TariffCode { get; set; }
        public int TaxExcept { get; set; }
        public double Units { get; set; }
    }
}
