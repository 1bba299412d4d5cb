/*
 * Computes the rural rebate, both per connection and for all of an account's connections.
 * CalculateRuralRebate reads and writes the clsGetRuralRebate held in the clsGetRuralRbt property,
 * which must be set first. It returns the same wrapper.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetRuralRebate
    {
        public GetRuralRebate CalculateRuralRebate(GetRuralRebate objGetRuralRebate)
        {
            clsGetRuralRebate objRural = objGetRuralRebate.clsGetRuralRbt;
            // Only tariffs with a RURAL_REBATE rate (per unit and connection) have one. For example, 116
            // units at 0.50 give 58.00 a connection.
            objRural.RebateRate = TariffRates.Rate(objRural.TraiffCode, "RURAL_REBATE", Convert.ToDateTime(objRural.PresentReading), false);
            // The rate is taken as of PresentReading, which must parse as a date.
            objRural.Single_Con_RuralRebate = Math.Round(objRural.Units * objRural.RebateRate, 2, MidpointRounding.AwayFromZero);
            // The total is rounded once, from the unrounded product. Example: 116 units at 0.50
            // for 3 connections give 174.00. With 0 connections the total is 0, while the single
            // figure stays.
            objRural.RuralRebate = Math.Round(objRural.Units * objRural.RebateRate * objRural.NoOfConnections, 2, MidpointRounding.AwayFromZero);
            // Without a rate the name is empty, so the rebate has no label.
            objRural.sRuralRebateName = objRural.RebateRate > 0 ? "Rural Rebate" : "";
            objRural.RuralRebateDetails = objRural.RuralRebate.ToString("0.00");
            return objGetRuralRebate;
        }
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
