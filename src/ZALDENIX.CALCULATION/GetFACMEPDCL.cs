using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetFACMEPDCL
    {
        /// <summary>
        /// Fuel-adjustment charge of clients other than 100. The caller passes no units, so the
        /// charge is the FAC_CONN rate in force on the reading date per connection and billed month.
        /// </summary>
        public GetFACMEPDCL CaluclateFAC(GetFACMEPDCL objGetFACMEPDCL)
        {
            clsGetFACMEPDCL c = objGetFACMEPDCL.objclsGetFACMEPDCL;
            double rate = TariffRates.Rate(c.TariffCode, "FAC_CONN", Convert.ToDateTime(c.sReadingDate));
            double units = c.NoofConn * c.BM;
            c.FAC = Math.Round(units * rate, 2);
            c.FACDetails = units + " x " + rate;
            objGetFACMEPDCL.lstFACDetails = new List<clsGetFAC> { new clsGetFAC { dFACUnits = units, dFACRate = rate, dFACAmount = c.FAC } };
            return objGetFACMEPDCL;
        }
        public List<clsGetFAC> lstFACDetails { get; set; }
        public clsGetFACMEPDCL objclsGetFACMEPDCL { get; set; } = new clsGetFACMEPDCL();
    }

    public class clsGetFACMEPDCL
    {
        public string accountID { get; set; }
        public double BM { get; set; }
        public int Daydiff { get; set; }
        public double FAC { get; set; }
        public string FACDetails { get; set; }
        public int NoofConn { get; set; }
        public string prevreadingdate { get; set; }
        public string sCurMnthMeterStatus { get; set; }
        public string sReadingDate { get; set; }
        public int TariffCode { get; set; }
    }
}
