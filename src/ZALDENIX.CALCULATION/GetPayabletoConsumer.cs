using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetPayabletoConsumer
    {
        public GetPayabletoConsumer PayabletoConsumer(GetPayabletoConsumer objGetPayabletoConsumer) { throw new NotImplementedException(); }
        public clsGetPayabletoConsumer objclsGetPayabletoConsumer { get; set; }
    }

    public class clsGetPayabletoConsumer
    {
        public double dNetConsumption { get; set; }
        public double dNetGeneration { get; set; }
        public double dPayableforConsumer { get; set; }
        public double dSRFTPRate { get; set; }
        public string shiddenAccountid { get; set; }
        public string sReadingDate { get; set; }
    }
}
