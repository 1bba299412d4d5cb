using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class TDSAmount
    {
        public TDSAmount GetTDSAmount(string accountId, string readingDate) { throw new NotImplementedException(); }
        public double ArrearTDS { get; set; }
        public bool isTDS { get; set; }
        public double tdsActualAmount { get; set; }
        public double tdsDeclaredAmount { get; set; }
        public double tdsDiffAmount { get; set; }
        public string tdsMonth { get; set; }
        public int tdsTransId { get; set; }
    }
}
