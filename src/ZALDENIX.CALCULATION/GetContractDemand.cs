/*
 * Computes a slab-wise demand charge. The clsGetContractDemand in objclsGetContractDemand supplies
 * the kVA, tariff, reading date and month counts. GetEC.Split cuts dContractKVALoad over the
 * tariff's DEMAND rows, and GetFC.Months gives the chargeable months. FC, LastFCRate and both slab
 * lists are written back, and the same object is returned.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetContractDemand
    {
        /// <summary>
        /// HT demand charge: the billed demand (kVA) split over the tariff's DEMAND slabs, each
        /// part times its monthly rate and the chargeable months.
        /// </summary>
        public GetContractDemand CaluclateContractDemand(GetContractDemand objGetContractDemand)
        {
            clsGetContractDemand objCD = objGetContractDemand.objclsGetContractDemand;
            // Both lists are replaced on each call, so rows from an earlier run never carry over;
            // each row is a fresh clsGetContractDemand holding only the three slab fields.
            objGetContractDemand.lstFCSlabDetails = new List<clsGetContractDemand>();
            objGetContractDemand.lstFCSlabDetailsTemp = new List<clsGetContractDemand>();
            // Shared with the fixed charge: BM less DTCFailureBM less Diss_Reconn_BM, floored at
            // 0; e.g. 3 - 1 - 0 = 2.
            double months = GetFC.Months(objCD.BM, objCD.DTCFailureBM, objCD.Diss_Reconn_BM);
            objCD.FC = 0;
            // Scale 1 keeps the DEMAND slab bounds as stored, so unlike the energy slabs they are
            // not widened by the months.
            foreach (double[] slab in GetEC.Split(TariffRates.Fetch(objCD.TariffCode, "DEMAND", Convert.ToDateTime(objCD.sReadingDate)), objCD.dContractKVALoad, 1))
            {
                clsGetContractDemand objSlab = new clsGetContractDemand { FCUnitsSlab = slab[0], FCRateSlab = slab[1], FCSlabAmount = Math.Round(slab[0] * slab[1] * months, 2) };
                objGetContractDemand.lstFCSlabDetails.Add(objSlab);
                // Slabs the demand does not reach give 0 and stay only in lstFCSlabDetails;
                // LastFCRate ends on the rate of the highest slab the demand reaches.
                if (slab[0] > 0)
                {
                    objGetContractDemand.lstFCSlabDetailsTemp.Add(objSlab);
                    objCD.FC = objCD.FC + objSlab.FCSlabAmount;
                    objCD.LastFCRate = slab[1];
                }
            }
            return objGetContractDemand;
        }
        public List<clsGetContractDemand> lstFCSlabDetails { get; set; }
        public List<clsGetContractDemand> lstFCSlabDetailsTemp { get; set; }
        public clsGetContractDemand objclsGetContractDemand { get; set; }
    }

    public class clsGetContractDemand
    {
        public string AccountId { get; set; }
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
        public double FCUnitsSlab { get; set; }
        public double LastFCRate { get; set; }
        public double Load { get; set; }
        public string PrevReadingDate { get; set; }
        public string sReadingDate { get; set; }
        public int TariffCode { get; set; }
    }
}
