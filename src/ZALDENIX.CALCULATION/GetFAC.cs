using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetFAC
    {
        /// <summary>
        /// Fuel-adjustment charge on the billed units at the FAC rate in force on the reading date.
        /// The main bill (client 100) first works out the billed units by meter status, as the
        /// caller does itself for other clients: average statuses bill the average times the months
        /// plus MC units, no-reading statuses the average times the months, others add MC units.
        /// The Gruha Jyothi call (GJ_is_eligible 1) charges the subsidised units as given.
        /// </summary>
        public GetFAC CaluclateFAC(GetFAC objGetFAC)
        {
            clsGetFAC c = objGetFAC.objclsGetFAC;
            if (c.GJ_is_eligible != 1)
            {
                if (c.sCurMnthMeterStatus == "2" || c.sCurMnthMeterStatus == "7" || c.sCurMnthMeterStatus == "35" || c.sCurMnthMeterStatus == "37")
                {
                    c.Units = Math.Round(c.AverageUnits * c.BM + c.MCUnits, 2);
                }
                else if (c.sCurMnthMeterStatus == "1" || c.sCurMnthMeterStatus == "15" || c.sCurMnthMeterStatus == "28" || c.sCurMnthMeterStatus == "34")
                {
                    c.Units = Math.Round(c.AverageUnits * c.BM, 2);
                }
                else
                {
                    c.Units = c.Units + c.MCUnits;
                }
            }
            double rate = TariffRates.Rate(c.TariffCode, "FAC", Convert.ToDateTime(c.sReadingDate));
            c.FAC = Math.Round(c.Units * rate, 2);
            c.FACDetails = c.Units + " x " + rate;
            objGetFAC.lstFACDetails = new List<clsGetFAC> { new clsGetFAC { dFACUnits = c.Units, dFACRate = rate, dFACAmount = c.FAC } };
            return objGetFAC;
        }
        public List<clsGetFAC> lstFACDetails { get; set; }
        public clsGetFAC objclsGetFAC { get; set; }
    }

    public class clsGetFAC
    {
        public double AssessedUnits { get; set; }
        public double AverageUnits { get; set; }
        public double BM { get; set; }
        public int ClientCode { get; set; }
        public int Daydiff { get; set; }
        public double dFACAmount { get; set; }
        public double dFACRate { get; set; }
        public double dFACUnits { get; set; }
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
        public double FAC { get; set; }
        public string FACDetails { get; set; }
        public int GJ_is_eligible { get; set; }
        public double MCUnits { get; set; }
        public double MeterConstant { get; set; }
        public int NoofConn { get; set; }
        public string prevreadingdate { get; set; }
        public string sCurMnthMeterStatus { get; set; }
        public string sReadingDate { get; set; }
        public int TariffCode { get; set; }
        public double Units { get; set; }
        public double WheeledUnits { get; set; }
    }
}
