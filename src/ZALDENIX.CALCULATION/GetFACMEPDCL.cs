using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetFACMEPDCL
    {
        public GetFACMEPDCL CaluclateFAC(GetFACMEPDCL objGetFACMEPDCL) { throw new NotImplementedException(); }
        public List<clsGetFAC> lstFACDetails { get; set; }
        public clsGetFACMEPDCL objclsGetFACMEPDCL { get; set; }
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
