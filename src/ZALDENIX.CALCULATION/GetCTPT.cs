using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetCTPT
    {
        public GetCTPT GetCTPTAmount(GetCTPT objGetCTPT) { throw new NotImplementedException(); }
        public clsGetCTPT objclsGetCTPT { get; set; }
    }

    public class clsGetCTPT
    {
        public double BM { get; set; }
        public double CT_PT_Amount { get; set; }
        public int CT_PT_ID { get; set; }
        public string PreviousReadingDay { get; set; }
        public string ReadingDay { get; set; }
    }
}
