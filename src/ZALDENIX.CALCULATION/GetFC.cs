/*
 * Computes an LT fixed charge by load slabs and holds two helpers. CaluclateFC cuts Load over the
 * tariff's FC rows with GetEC.Split and prices each part for the chargeable months from Months. It
 * then writes FC, LastFCRate and both slab lists back. Months is also used by the demand charge,
 * and GetCableTVAmount builds a one-row table of cable TV amounts.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetFC
    {
        /// <summary>
        /// LT fixed charge: the load (kW) split over the tariff's FC slabs, each part times its
        /// monthly rate and the chargeable months.
        /// </summary>
        public GetFC CaluclateFC(GetFC objGetFC)
        {
            clsGetFC objFC = objGetFC.objclsGetFC;
            objGetFC.lstFCSlabDetails = new List<clsGetFC>();
            objGetFC.lstFCSlabDetailsTemp = new List<clsGetFC>();
            // Each slab amount is multiplied by this, so BM wholly covered by DTC failure or
            // disconnection makes every slab amount 0 while the slab units are still listed.
            double months = Months(objFC.BM, objFC.DTCFailureBM, objFC.Diss_Reconn_BM);
            objFC.FC = 0;
            // Scale 1 keeps the kW bounds as stored; e.g. a Load of 7 over rows 0 to 5 and 5 to
            // open gives parts 5 and 2, and a Load of 3 gives 3 and 0.
            foreach (double[] slab in GetEC.Split(TariffRates.Fetch(objFC.TariffCode, "FC", Convert.ToDateTime(objFC.sReadingDate)), objFC.Load, 1))
            {
                // Each slab is rounded to 2 places on its own before being added, and every row is
                // tagged KW.
                clsGetFC objSlab = new clsGetFC { FCUnitsSlab = slab[0], FCRateSlab = slab[1], FCSlabAmount = Math.Round(slab[0] * slab[1] * months, 2), FCUnitofMeasure = "KW" };
                objGetFC.lstFCSlabDetails.Add(objSlab);
                if (slab[0] > 0)
                {
                    objGetFC.lstFCSlabDetailsTemp.Add(objSlab);
                    objFC.FC = objFC.FC + objSlab.FCSlabAmount;
                    // Ends on the rate of the highest slab the load reaches.
                    objFC.LastFCRate = slab[1];
                }
            }
            return objGetFC;
        }

        /// <summary>
        /// Months a fixed or demand charge is levied for: the billed months less the months of
        /// DTC failure and of disconnection.
        /// </summary>
        internal static double Months(double bm, double dtcFailureBM, double dissReconnBM)
        {
            // Floored at 0 so overlapping deductions cannot give negative months; e.g. BM 2 with 1
            // month of DTC failure and 2 of disconnection gives 0, not -1.
            return Math.Max(bm - dtcFailureBM - dissReconnBM, 0);
        }

        /// <summary>
        /// Monthly cable TV amounts (one row: pole_amt, line_amplifier_amt, pass_amplifier_amt):
        /// each count times its rate in force on the reading date.
        /// </summary>
        public DataTable GetCableTVAmount(int noOfPoles, int noOfLineAmplifiers, int noOfPassAmplifiers, string readingDate)
        {
            DateTime dtReading = Convert.ToDateTime(readingDate);
            DataTable dt = new DataTable();
            dt.Columns.Add("pole_amt", typeof(double));
            dt.Columns.Add("line_amplifier_amt", typeof(double));
            dt.Columns.Add("pass_amplifier_amt", typeof(double));
            // Counts are multiplied as given, with rates looked up under tariff code 0, and the
            // amounts are neither rounded nor multiplied by any months.
            dt.Rows.Add(noOfPoles * TariffRates.Rate(0, "CABLETV_POLE", dtReading), noOfLineAmplifiers * TariffRates.Rate(0, "CABLETV_LINEAMP", dtReading), noOfPassAmplifiers * TariffRates.Rate(0, "CABLETV_PASSAMP", dtReading));
            return dt;
        }
        public List<clsGetFC> lstFCSlabDetails { get; set; }
        public List<clsGetFC> lstFCSlabDetailsTemp { get; set; }
        public clsGetFC objclsGetFC { get; set; }
    }

    public class clsGetFC
    {
        public string AccountId { get; set; }
        public double ActualLoadinHP { get; set; }
        public double BM { get; set; }
        public int ClientCode { get; set; }
        public int Daydiff { get; set; }
        public double dBMDCalcRate { get; set; }
        public double dContractKVALoad { get; set; }
        public double Diss_Reconn_BM { get; set; }
        public double DTCFailureBM { get; set; }
        public double FC { get; set; }
        public double FCRateSlab { get; set; }
        public double FCSlabAmount { get; set; }
        public string FCUnitofMeasure { get; set; }
        public double FCUnitsSlab { get; set; }
        public int Is_permanent_flag { get; set; }
        public double LastFCRate { get; set; }
        public double Load { get; set; }
        public double LoadinHP { get; set; }
        public int NoofConn { get; set; }
        public string PrevReadingDate { get; set; }
        public double RecordedBMD { get; set; }
        public string sReadingDate { get; set; }
        public string sTariff { get; set; }
        public string TariffCategory { get; set; }
        public int TariffCode { get; set; }
        public int TODFlag { get; set; }
        public double Units { get; set; }
    }
}
