using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetRuralRebate
    {
        public GetRuralRebate CalculateRuralRebate(GetRuralRebate objGetRuralRebate) { throw new NotImplementedException(); }
        public clsGetRuralRebate clsGetRuralRbt { get; set; }
    }

    public class clsGetRuralRebate
    {
        public double BM { get; set; }
        public int NoOfConnections { get; set; }
        public string PresentReading { get; set; }
        public string PreviousReading { get; set; }
        public double RebateRate { get; set; }
        public double RuralRebate { get; set; }
        public string RuralRebateDetails { get; set; }
        public double Single_Con_RuralRebate { get; set; }
        public string sRuralRebateName { get; set; }
        public int TraiffCode { get; set; }
        public double Units { get; set; }
    }
}
