using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetEC
    {
        /// <summary>
        /// Energy charge by the tariff's energy slabs. The Gruha Jyothi call (GJ_is_eligible 1)
        /// instead prices its subsidised Units on the main bill's slab rows, lowest first.
        /// </summary>
        public GetEC CalculateEC(GetEC objGetEC)
        {
            clsGetEC objEC = objGetEC.objclsGetEC;
            objGetEC.lstECSlabDetails = new List<clsGetEC>();
            objGetEC.lstECSlabDetailsTemp = new List<clsGetEC>();
            if (objEC.GJ_is_eligible != 1)
            {
                Slabs(objEC, BilledUnits(objEC), objGetEC.lstECSlabDetails, objGetEC.lstECSlabDetailsTemp);
                return objGetEC;
            }
            double left = objEC.Units;
            objEC.EC = 0;
            objEC.BulksupplyDetails = "";
            foreach (clsGetEC objRow in objEC.lstGJ_ECSlabDetailsTemp)
            {
                double units = Math.Min(left, objRow.ECUnitsSlab);
                if (units <= 0)
                {
                    break;
                }
                clsGetEC objSlab = new clsGetEC { ECUnitsSlab = units, ECRateSlab = objRow.ECRateSlab, ECSlabAmount = Math.Round(units * objRow.ECRateSlab, 2) };
                objGetEC.lstECSlabDetails.Add(objSlab);
                objGetEC.lstECSlabDetailsTemp.Add(objSlab);
                objEC.EC = objEC.EC + objSlab.ECSlabAmount;
                objEC.LastECRate = objRow.ECRateSlab;
                left = left - units;
            }
            objEC.Units = objEC.Units - left;
            return objGetEC;
        }

        /// <summary>
        /// Units billed for the status, as the caller bills them for client 200 after the FAC
        /// step: average statuses the average times the months plus MCUnits; statuses 1, 15, 28
        /// and 34 none (other clients the rounded average times the months); the rest the
        /// metered Units plus MCUnits.
        /// </summary>
        internal static double BilledUnits(clsGetEC objEC)
        {
            string status = objEC.sCurMnthMeterStatus;
            if (status == "2" || status == "7" || status == "35" || status == "37")
            {
                return objEC.AverageUnits * objEC.BM + objEC.MCUnits;
            }
            if (status == "1" || status == "15" || status == "28" || status == "34")
            {
                return objEC.ClientCode == 200 ? 0 : Math.Round(objEC.AverageUnits * objEC.BM);
            }
            return objEC.Units + objEC.MCUnits;
        }

        /// <summary>
        /// Charges the units on the tariff's monthly EC slabs, each widened by the months and, for
        /// bulk supply, by the connections. Every slab gets a row in lstSlab, the used ones also
        /// in lstUsed; EC, Units and the last used rate are written onto objEC.
        /// </summary>
        internal static void Slabs<T>(clsGetEC objEC, double units, List<T> lstSlab, List<T> lstUsed) where T : clsGetEC, new()
        {
            double conn = objEC.NoofConn > 1 ? objEC.NoofConn : 1;
            objEC.BulksupplyDetails = conn > 1 ? "Slabs for " + conn + " connections" : "";
            objEC.EC = 0;
            foreach (double[] slab in Split(TariffRates.Fetch(objEC.TariffCode, "EC", Convert.ToDateTime(objEC.sReadingDate)), units, objEC.BM * conn))
            {
                T objSlab = new T { ECUnitsSlab = slab[0], ECRateSlab = slab[1], ECSlabAmount = Math.Round(slab[0] * slab[1], 2) };
                lstSlab.Add(objSlab);
                if (slab[0] > 0)
                {
                    lstUsed.Add(objSlab);
                    objEC.EC = objEC.EC + objSlab.ECSlabAmount;
                    objEC.EECFinalRate = slab[1];
                    objEC.LastECRate = slab[1];
                }
            }
            objEC.Units = units;
        }

        /// <summary>
        /// Splits a quantity over slabs whose bounds are multiplied by scale: one {quantity, rate}
        /// pair per slab, lowest first.
        /// </summary>
        internal static List<double[]> Split(DataTable dtSlabs, double quantity, double scale)
        {
            List<double[]> lstSlabs = new List<double[]>();
            foreach (DataRow dr in dtSlabs.Rows)
            {
                double from = Convert.ToDouble(dr["slab_from"]) * scale;
                double to = dr["slab_to"] is DBNull ? quantity : Math.Min(quantity, Convert.ToDouble(dr["slab_to"]) * scale);
                lstSlabs.Add(new double[] { Math.Max(to - from, 0), Convert.ToDouble(dr["rate"]) });
            }
            return lstSlabs;
        }
        public List<clsGetEC> lstECSlabDetails { get; set; }
        public List<clsGetEC> lstECSlabDetailsTemp { get; set; }
        public clsGetEC objclsGetEC { get; set; }
    }

    public class clsGetEC
    {
        public string AccountId { get; set; }
        public double AssessedUnits { get; set; }
        public double AverageUnits { get; set; }
        public double BM { get; set; }
        public string BulksupplyDetails { get; set; }
        public int ClientCode { get; set; }
        public int Daydiff { get; set; }
        public double dNetConsumption { get; set; }
        public double dNetConsumptionSecondary { get; set; }
        public double dNetGeneration { get; set; }
        public double dNetGenerationKVAH { get; set; }
        public double dOpenAccessConsumed { get; set; }
        public decimal dSubMeterConsumption { get; set; }
        public double dTODMorningBillConsp { get; set; }
        public double dTODNormalBillConsp { get; set; }
        public double dTODOffBillConsp { get; set; }
        public double dTODOnBillConsp { get; set; }
        public decimal dTotalWheeledEnergy { get; set; }
        public double EC { get; set; }
        public double ECRateSlab { get; set; }
        public double ECSlabAmount { get; set; }
        public double ECUnitsSlab { get; set; }
        public double EECFinalRate { get; set; }
        public int GJ_is_eligible { get; set; }
        public double GJ_Units { get; set; }
        public int Is_permanent_flag { get; set; }
        public double LastECRate { get; set; }
        public List<clsGetEC> lstGJ_ECSlabDetailsTemp { get; set; }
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
        public double Units { get; set; }
        public double VEU { get; set; }
    }
}
