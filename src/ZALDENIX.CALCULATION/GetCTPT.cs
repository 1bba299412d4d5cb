/*
 * Sets CT_PT_Amount on the clsGetCTPT held in objclsGetCTPT and returns the same GetCTPT it was
 * given.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetCTPT
    {
        public GetCTPT GetCTPTAmount(GetCTPT objGetCTPT)
        {
            clsGetCTPT objCTPT = objGetCTPT.objclsGetCTPT;
            // Monthly rent of the account's CT/PT set (CTPT_<CT_PT_ID>) for the billed months; none for id 0.
            objCTPT.CT_PT_Amount = objCTPT.CT_PT_ID > 0 ? Math.Round(TariffRates.Rate(0, "CTPT_" + objCTPT.CT_PT_ID, Convert.ToDateTime(objCTPT.ReadingDay)) * objCTPT.BM, 2, MidpointRounding.AwayFromZero) : 0;
            return objGetCTPT;
        }
        public clsGetCTPT objclsGetCTPT { get; set; }
    }

    public class clsGetCTPT
    {
        public double BM { get; set; }
        public double CT_PT_Amount { get; set; }
        public int CT_PT_ID { get; set; }
        public string PreviousReadingDay { get; set; }
        /// <summary>
        /// Parsed by Convert.ToDateTime only when CT_PT_ID is above 0; negative ids, like 0, bill
        /// nothing.
        /// </summary>
        public string ReadingDay { get; set; }
    }
}
