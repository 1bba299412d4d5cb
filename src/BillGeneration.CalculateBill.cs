/*
 * Works out one customer's electricity bill. A single shared BillGeneration object is passed
 * through a chain of calculators from ZALDENIX.CALCULATION, and each call follows the same
 * pattern: copy fields onto a request object, run the calculator, and copy its results back.
 * Readings, demand and units are settled first. Then, only for installation status 3 with no DTC
 * failure flag, the method works out energy, fixed, excess demand, FAC, TOD, PF penalty, tax or
 * duty, BMD, rebate, subsidy, credit and surcharge figures. The TDS lookup and the net amount run
 * after that block either way. Units (iUnits), billing months (BM) and Daydiff are overwritten and
 * recomputed several times, so later steps depend on the order of the earlier ones.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using ZALDENIX.CALCULATION;

namespace ZALDENIX.BULKBILLGENERATION.VALIDATIONCONSOLE
{
    public partial class BillGeneration
    {
        #region CALCULATIONS
        /// <summary>
        /// Works out one customer's bill on the object passed in, writing every result back onto
        /// that same object and returning it. Steps run in a fixed order because many of them
        /// overwrite iUnits, BM, Daydiff, FR and IR, which later steps read again. Any exception is
        /// caught at the bottom and logged, and the object is still returned with StatusId -1,
        /// holding whatever values were set before the failure.
        /// </summary>
        public BillGeneration CalculateBill(BillGeneration objCalc)
        {
            // These two are unit thresholds read from configuration. bplUnits zeroes the fixed
            // charge for small tariff "113" bills of client 200. gjUnits becomes the
            // GruhaJyothiUnits ceiling for client 100.
            double bplUnits, gjUnits;
            // These are the working demand figures for the contract demand section.
            // ContractMinimumDemand is the contracted figure and DemandCut is the percentage cut
            // taken from it. ContractDemand is the lower bound used in the HT comparisons, and
            // RecordedContractDemand is the recorded demand scaled the same way as the contract.
            double ContractMinimumDemand, ContractDemand, DemandCut, RecordedContractDemand;
            // bmdbm keeps the recorded BMD as it stands before the BMD calculators run. It is
            // written back onto RecordedBMD after the net amount, so those calculators' changes to
            // that field do not stay. The other two accumulate per-meter values for two-meter
            // accounts.
            double bmdbm = 0, bmdmeterconstant = 0, bmdpf = 0;

            try
            {
            bplUnits = Convert.ToDouble(ConfigurationManager.AppSettings["BPLUNITS"] ?? "30");
            // The same applies here: a missing GJUNITS key falls back to "200", and unreadable
            // text fails the bill.
            gjUnits = Convert.ToDouble(ConfigurationManager.AppSettings["GJUNITS"] ?? "200");


            // Each demand figure starts at zero, so a tariff branch that does not set one leaves
            // it at zero. In particular, DemandCut stays zero when dDemandCut is not positive.
            ContractMinimumDemand = 0;
            ContractDemand = 0;
            DemandCut = 0;
            RecordedContractDemand = 0;

            // Recorded BMD and PF are kept only for statuses 3, 36, 37 and 5. For any other status
            // both become zero before the demand, PF penalty and BMD calculators see them.
            // Two-meter accounts rebuild both from their meter list just below, overriding this
            // reset.
            if (objCalc.sCurMnthMeterStatus != "3" && objCalc.sCurMnthMeterStatus != "36" && objCalc.sCurMnthMeterStatus != "37" && objCalc.sCurMnthMeterStatus != "5")
            {
                objCalc.RecordedBMD = 0;
                objCalc.RecordedPF = 0;
            }
            bmdbm = 0;
            bmdmeterconstant = 0;
            bmdpf = 0;

            // The display copies are taken before the next block zeroes the working
            // additional-unit fields, so the bill can still show the units received. The
            // negative-consumption checks further on add these display values, not the working
            // ones.
            objCalc.displayAdditional_units_kvah = objCalc.Additional_units_kvah;
            objCalc.displayAdditional_units_kw = objCalc.Additional_units_kw;

            // Outside status 3, the additional-unit field that matches the tariff is zeroed: kVAh
            // for HT or tariff 941, kW otherwise. displayMCUnits copies MCUnits first, so the
            // shown figure is the one received.
            if (objCalc.sCurMnthMeterStatus != "3")
            {
                if (objCalc.TariffCategory == "HT" || (objCalc.TariffCode == 941))
                {
                    objCalc.displayMCUnits = objCalc.MCUnits;
                    objCalc.Additional_units_kvah = 0;
                    objCalc.MCUnits = objCalc.MCUnits - objCalc.Additional_units_kvah;
                }
                else
                {
                    objCalc.displayMCUnits = objCalc.MCUnits;
                    objCalc.Additional_units_kw = 0;
                    objCalc.MCUnits = objCalc.MCUnits - objCalc.Additional_units_kw;
                }
            }
            else if (objCalc.sCurMnthMeterStatus == "3")
            {
                // In status 3, only an HT or tariff 941 account with no kVAh present reading and a
                // positive kWh present reading has its additional kVAh units taken off MCUnits.
                // Example: MCUnits 500 and Additional_units_kvah 120 leave MCUnits 380, while
                // displayMCUnits keeps 500. The same four-part test later decides when GetUnits
                // receives additionalUnit.
                if ((objCalc.TariffCategory == "HT" || objCalc.TariffCode == 941) && objCalc.Kvahp == 0 && objCalc.dPresentReading > 0)
                {
                    objCalc.displayMCUnits = objCalc.MCUnits;
                    objCalc.MCUnits = objCalc.MCUnits - objCalc.Additional_units_kvah;
                }
            }

            // For statuses 1, 15, 34, 28, 36 and 37 the display additional units are cleared after
            // being copied. They then neither print nor count in the negative-consumption checks,
            // which add these display values.
            if ((objCalc.sCurMnthMeterStatus == "1" || objCalc.sCurMnthMeterStatus == "15" || objCalc.sCurMnthMeterStatus == "34" || objCalc.sCurMnthMeterStatus == "28" || objCalc.sCurMnthMeterStatus == "36") || objCalc.sCurMnthMeterStatus == "37")
            {
                objCalc.displayAdditional_units_kvah = 0;
                objCalc.displayAdditional_units_kw = 0;
            }

            // Two-meter accounts rebuild the demand figures from the meter list. Each meter's BMD
            // is scaled by its own meter constant and summed, PF values are summed as they stand,
            // and the rounded sum becomes both the recorded contract demand and RecordedBMDtwoMtr.
            // An empty list leaves all of these at zero.
            if (objCalc.TwoMeterFlag == 1)
            {
                for (var i = 0; i < objCalc.lstMeterDetails.Count; i++)
                {
                    bmdbm = bmdbm + (objCalc.lstMeterDetails[i].RecordedBMD * objCalc.lstMeterDetails[i].MeterConstant);
                    bmdpf = bmdpf + objCalc.lstMeterDetails[i].RecordedPF;
                    // Rounding happens per meter before summing, using Math.Round's default
                    // to-even rule at an exact .5. Example: 12.4 × 10 = 124 and 3.26 × 20 = 65.2
                    // give bmdbm 189.2 but bmdmeterconstant 124 + 65 = 189.
                    bmdmeterconstant = bmdmeterconstant + Math.Round((objCalc.lstMeterDetails[i].RecordedBMD * objCalc.lstMeterDetails[i].MeterConstant));
                }
                objCalc.RecordedBMD = bmdbm;
                objCalc.RecordedPF = bmdpf;
                objCalc.dRecordedContractDemandKVA = bmdmeterconstant;
                objCalc.RecordedBMDtwoMtr = bmdmeterconstant;
            }
            else
            {
                // Single-meter accounts keep the BMD left after the status reset above. This is
                // the value written back to RecordedBMD after the net amount.
                bmdbm = objCalc.RecordedBMD;
            }

            // Only client 200 on HT or tariff 941 chooses between kWh and kVAh readings here and
            // sets KW_KVAH_FLAG, which is passed on to GetUnits. Every other account takes the
            // present kWh reading as FR and leaves the original-reading fields untouched.
            if (objCalc.ClientCode == 200 && (objCalc.TariffCategory == "HT" || (objCalc.TariffCode == 941)))
            {
                if (objCalc.sCurMnthMeterStatus.Equals("5"))
                {
                    // Status 5 works out dial-over units from the number of characters in IR.
                    // Trace: IR 98765 gives "98765" of length 5, so "1" is padded to "100000";
                    // 100000 − 98765 = 1235, and a present reading of 40 makes 1275. A fractional
                    // IR counts its decimal point and decimals in that length, so "98765.5" pads
                    // to eight characters.
                    var noOfDigits = Convert.ToString(objCalc.IR).Length;
                    string dialovermenter = "1";
                    dialovermenter = dialovermenter.PadRight((noOfDigits + 1), '0');
                    double pattern = Convert.ToDouble(dialovermenter);
                    var finalPattern = pattern - objCalc.IR;
                    var dialov = finalPattern + objCalc.dPresentReading;
                    // The dial-over span is scaled by the meter constant. Example: 1275 with
                    // constant 2 gives 2550.
                    objCalc.DialOverUnitskwh = (dialov * objCalc.MeterConstant);
                }

                // kVAh readings are used when a kVAh present reading exists and differs from the
                // kVAh initial reading, or whenever the category is HT. Inside this branch, an HT
                // account with no kVAh present reading still falls back to kWh. Flag 1 marks kVAh
                // billing and flag 2 marks kWh.
                if ((objCalc.Kvahp != 0 && objCalc.Kvahp != objCalc.dIRReadKVAh) || objCalc.TariffCategory == "HT")
                {
                    if (objCalc.Kvahp == 0)
                    {
                        objCalc.OriginalFR = objCalc.dPresentReading;
                        objCalc.OriginalIR = objCalc.IR;

                        objCalc.FR = objCalc.dPresentReading;
                        objCalc.KW_KVAH_FLAG = 2;
                    }
                    else
                    {
                        // OriginalFR and OriginalIR hold the kWh readings even when FR and IR
                        // switch to kVAh, so both sets stay on the object.
                        objCalc.OriginalFR = objCalc.dPresentReading;
                        objCalc.OriginalIR = objCalc.IR;

                        objCalc.FR = objCalc.Kvahp;
                        objCalc.IR = objCalc.dIRReadKVAh;
                        objCalc.KW_KVAH_FLAG = 1;
                    }
                }
                else
                {
                    // This is reached only by tariff 941 outside HT, when there is no kVAh present
                    // reading or that reading equals its initial value. Such accounts are billed
                    // on kWh.
                    objCalc.OriginalFR = objCalc.dPresentReading;
                    objCalc.OriginalIR = objCalc.IR;

                    objCalc.FR = objCalc.dPresentReading;
                    objCalc.KW_KVAH_FLAG = 2;
                }
            }
            else { objCalc.FR = objCalc.dPresentReading; }


            // For any status other than 3, 28, 5, 36 and 37, FR is overwritten with IR. The final
            // and initial readings handed to GetUnits are then equal, so the kWh or kVAh choice
            // above survives only through IR and KW_KVAH_FLAG.
            if (!(objCalc.sCurMnthMeterStatus.Equals("3") || objCalc.sCurMnthMeterStatus.Equals("28") || objCalc.sCurMnthMeterStatus.Equals("5") || objCalc.sCurMnthMeterStatus.Equals("36") || objCalc.sCurMnthMeterStatus.Equals("37")))
            {
                objCalc.FR = objCalc.IR;
            }

            #region CONTRACT_DEMAND_CALCULATION
            // hpKw converts horsepower to kilowatts. Example: Loadkw 7.46 and LoadHp 2 give
            // LoadinHP 7.46 / 0.746 + 2 = 12 and Load 7.46 + 2 × 0.746 = 8.952.
            objCalc.hpKw = 0.746;
            // Tariffs 1111, 1112, 1113, 1121, 1311 and 1511 without a kVA contract demand take
            // their demand from the load expressed in HP. That value is unrounded and serves as
            // both minimum and contract demand.
            if ((objCalc.TariffCode == 1111 || objCalc.TariffCode == 1112 || objCalc.TariffCode == 1113 || objCalc.TariffCode == 1121 || objCalc.TariffCode == 1311 || objCalc.TariffCode == 1511) && objCalc.dContractDemandKVA == 0)
            {
                objCalc.LoadinHP = objCalc.Loadkw / objCalc.hpKw + objCalc.LoadHp;

                ContractMinimumDemand = objCalc.LoadinHP;
                ContractDemand = ContractMinimumDemand;
            }
            else if ((objCalc.TariffCode == 1111 || objCalc.TariffCode == 1112 || objCalc.TariffCode == 1113 || objCalc.TariffCode == 1121 || objCalc.TariffCode == 1311 || objCalc.TariffCode == 1511) && objCalc.dContractDemandKVA != 0)
            {
                // With a kVA contract demand, these tariffs divide it by 0.878, and only
                // ContractDemand is rounded. Example: 100 kVA gives ContractMinimumDemand 113.895…
                // and ContractDemand 114.
                ContractMinimumDemand = objCalc.dContractDemandKVA / 0.878;
                ContractDemand = Math.Round(ContractMinimumDemand);
            }
            else
            {
                ContractMinimumDemand = objCalc.dContractDemandKVA;
                // The demand cut is taken off the contract before the billed demand is derived.
                if (objCalc.dDemandCut > 0) DemandCut = ContractMinimumDemand * (objCalc.dDemandCut / 100);
                // Seasonal accounts bill half the net demand, with midpoints rounded away from
                // zero. Example: a contract of 200 with a 10% cut gives (200 − 20) × 0.5 = 90.
                if (objCalc.HT_Seasonal_Flag == 1)
                {
                    ContractDemand = Math.Round((ContractMinimumDemand - DemandCut) * 0.5, MidpointRounding.AwayFromZero);
                }
                else
                {
                    // Client 100 applies 85% to the net demand, rounded away from zero at
                    // midpoints. So 180 × 0.85 = 153, and a result of 152.5 would also become 153.
                    // Other clients use the net demand unrounded, here 180.
                    if (objCalc.ClientCode == 100)
                        ContractDemand = Math.Round((ContractMinimumDemand - DemandCut) * 0.85, MidpointRounding.AwayFromZero);
                    else
                        ContractDemand = ContractMinimumDemand - DemandCut;
                }

            }

            // The cut is a percentage of the minimum demand. The last branch above takes it off
            // before deriving ContractDemand; here it is set for every tariff for the HT
            // comparisons below. For example, a minimum demand of 200 with a 10% cut gives
            // DemandCut 20.
            if (objCalc.dDemandCut > 0)
            {
                DemandCut = ContractMinimumDemand * (objCalc.dDemandCut / 100);
            }

            // The double negation reads as: the tariff is one of 1111, 1112, 1113, 1121 or 1311,
            // or is 1511. That is the same set as the demand branches above. For these, the
            // recorded demand is divided by 0.878, so 87.8 kVA becomes 100 and lines up with the
            // scaled contract figures.
            if (!(objCalc.TariffCode != 1111 && objCalc.TariffCode != 1112 && objCalc.TariffCode != 1113 && objCalc.TariffCode != 1121 && objCalc.TariffCode != 1311) || objCalc.TariffCode == 1511)
            {
                RecordedContractDemand = objCalc.dRecordedContractDemandKVA / 0.878;
            }
            else
            {
                RecordedContractDemand = objCalc.dRecordedContractDemandKVA;
            }

            // For HT the three checks run in order, and a later match overwrites dContractKVALoad.
            // Trace with client 100, contract 200 and a 10% cut: ContractDemand 153, net 180.
            // Recorded 120 gives 153; recorded 170 gives 170 from the third check; recorded 200
            // gives 180 with dContractMDKVA 20. Recorded exactly 180 matches the second and third
            // checks, both giving 180 and MDKVA 0.
            if (objCalc.TariffCategory == "HT")
            {
                if (ContractDemand >= RecordedContractDemand)
                {
                    objCalc.dContractKVALoad = ContractDemand;
                }
                // Only this check sets dContractMDKVA, the demand above the net contract, which
                // the client 100 HT BMD calculation reads later. When it does not match,
                // dContractMDKVA keeps the value it came with.
                if (RecordedContractDemand >= (ContractMinimumDemand - DemandCut))
                {
                    objCalc.dContractKVALoad = ContractMinimumDemand - DemandCut;
                    objCalc.dContractMDKVA = RecordedContractDemand - objCalc.dContractKVALoad;
                }
                if (RecordedContractDemand >= ContractDemand && RecordedContractDemand <= ContractMinimumDemand - DemandCut)
                {
                    objCalc.dContractKVALoad = RecordedContractDemand;
                }

                // A client 200 HT account with no contract demand but a kW load gets one derived
                // from the load at 0.90, rounded to two decimals. This replaces the load chosen by
                // the checks above. Example: 45 kW gives 50 kVA.
                if (objCalc.dContractDemandKVA == 0 && objCalc.Loadkw > 0 && objCalc.ClientCode == 200)
                {
                    objCalc.dContractDemandKVA = Math.Round(objCalc.Loadkw / 0.90, 2);
                    objCalc.dContractKVALoad = objCalc.dContractDemandKVA;
                }
            }
            else
            {
                // Outside HT, client 200 fills the opposite gap: a zero kW load with a contract
                // demand becomes 90% of it, rounded to two decimals. Example: 50 kVA gives 45 kW.
                // This runs before the load totals below, so they use the derived kW.
                if (objCalc.Loadkw == 0 && objCalc.dContractDemandKVA > 0 && objCalc.ClientCode == 200)
                {
                    objCalc.Loadkw = Math.Round(objCalc.dContractDemandKVA * 0.9, 2);
                }
                // For non-HT accounts the kVA-from-kW derivation applies only to tariff 941. It
                // runs after the kW fill-in, so when both values start at zero neither branch
                // fires.
                if (objCalc.dContractDemandKVA == 0 && objCalc.Loadkw > 0 && objCalc.ClientCode == 200 && objCalc.TariffCode == 941)
                {
                    objCalc.dContractDemandKVA = Math.Round(objCalc.Loadkw / 0.90, 2);
                    objCalc.dContractKVALoad = objCalc.dContractDemandKVA;
                }
                // connected_load uses the connected-load fields. Load, ActualLoadinKw, LoadinHP
                // and ActualLoadinHP are all built from the same load fields. Load feeds GetUnits,
                // the fixed charge and BMD further on.
                objCalc.connected_load = objCalc.ConnldKw + (objCalc.ConnldHp * objCalc.hpKw);
                objCalc.Load = (objCalc.Loadkw + (objCalc.LoadHp * objCalc.hpKw));
                objCalc.LoadinHP = objCalc.Loadkw / objCalc.hpKw + objCalc.LoadHp;
                objCalc.ActualLoadinKw = (objCalc.Loadkw + (objCalc.LoadHp * objCalc.hpKw));
                objCalc.ActualLoadinHP = objCalc.Loadkw / objCalc.hpKw + objCalc.LoadHp;
                // Client 200 non-HT accounts take the scaled recorded demand as dContractKVALoad.
                // This replaces the value set for tariff 941 just above.
                if (objCalc.ClientCode == 200)
                {
                    objCalc.dContractKVALoad = RecordedContractDemand;
                }
            }
            #endregion CONTRACT_DEMAND_CALCULATION

            #region UNITS
            // Two-meter accounts need one status for the bill: the first entry of priority found
            // among the meters' statuses wins. Example: meters on "1" and "7" give "7", because
            // "7" comes earlier in the array. If no meter status is in the array, or the list is
            // empty, FirstOrDefault yields null. Later .Equals calls on the status then throw into
            // the catch, where they are reached.
            if (objCalc.TwoMeterFlag == 1)
            {
                string[] priority = new string[] {
                            ("3"),("5"),("37"),("36"), ("28"),// Highest priority
                            ("2"), ("7"),
                            ("1"), ("15"),
                            ("34")
                        };
                var statusSet = new HashSet<string>(objCalc.lstMeterDetails.Select(m => m.CurMeterStatus));
                objCalc.sCurMnthMeterStatus = priority.FirstOrDefault(p => statusSet.Contains(p));
            }


            // GetUnits takes its inputs on a clsGetUnits request. The same copy block is rebuilt
            // before several later sections. The energy, FAC and tax calculators write their own
            // units into iUnits, so each of those sections re-derives units from the readings
            // first.
            clsGetUnits objclsGetUnits = new clsGetUnits();
            objclsGetUnits.sCurMnthMeterStatus = objCalc.sCurMnthMeterStatus;
            objclsGetUnits.AverageUnits = objCalc.AverageUnits;
            objclsGetUnits.FR = objCalc.FR;
            objclsGetUnits.IR = objCalc.IR;
            objclsGetUnits.Load = objCalc.Load;
            objclsGetUnits.LoadFactor = objCalc.LoadFactor;
            objclsGetUnits.ClientCode = objCalc.ClientCode;
            objclsGetUnits.TariffCode = objCalc.TariffCode;
            objclsGetUnits.KW_KVAH_FLAG = objCalc.KW_KVAH_FLAG;
            objclsGetUnits.Mtr_Connected = objCalc.Mtr_Connected;
            objclsGetUnits.TariffCategory = objCalc.TariffCategory;
            objclsGetUnits.Mtr_Connected = objCalc.Mtr_Connected;
            objclsGetUnits.TariffCategory = objCalc.TariffCategory;
            objclsGetUnits.FeederType = objCalc.FeederType;
            objclsGetUnits.MeterConstant = objCalc.MeterConstant;
            objclsGetUnits.Mtrtest_units = objCalc.Mtrtest_units;
            objclsGetUnits.Mtrtest_avg_units = objCalc.Mtrtest_avg_units;
            if (objCalc.TwoMeterFlag == 1)
            {
                double tmpiUnits = 0;
                int statusFlag = 0;
                // Each meter is run through GetUnits on its own kVAh readings and meter constant.
                // Only the first meter with status 2 or 7 counts: its units are multiplied by
                // BM_Month and rounded to two decimals, and statusFlag then zeroes any later 2 or
                // 7 meter. Example: meters [7, 2] with 150 units each and BM_Month 2 give 300 and
                // 0.
                for (var cntmeter = 0; cntmeter < objCalc.lstMeterDetails.Count; cntmeter++)
                {
                    objclsGetUnits.FR = objCalc.lstMeterDetails[cntmeter].Kvahp;
                    objclsGetUnits.IR = objCalc.lstMeterDetails[cntmeter].dIRReadKVAh;
                    objclsGetUnits.MeterConstant = objCalc.lstMeterDetails[cntmeter].MeterConstant;
                    objclsGetUnits.sCurMnthMeterStatus = objCalc.lstMeterDetails[cntmeter].CurMeterStatus;

                    double tmpMtrunits = GetUnits.CalculateUnits(objclsGetUnits);
                    if (statusFlag == 1 && (objclsGetUnits.sCurMnthMeterStatus == "7" || objclsGetUnits.sCurMnthMeterStatus == "2"))
                    {
                        tmpMtrunits = 0;
                    }
                    else if (objclsGetUnits.sCurMnthMeterStatus == "7" || objclsGetUnits.sCurMnthMeterStatus == "2")
                    {
                        tmpMtrunits = Convert.ToDouble((tmpMtrunits * objCalc.BM_Month).ToString("0##.##"));
                        statusFlag = 1;
                    }

                    // dConsideredConsumption records each meter's counted units, which is zero for
                    // a skipped status 2 or 7 meter.
                    objCalc.lstMeterDetails[cntmeter].dConsideredConsumption = tmpMtrunits;
                    tmpiUnits = tmpiUnits + tmpMtrunits;
                    // FR, IR, their original copies and the reading fields are overwritten on each
                    // pass. After the loop they hold the last meter's values, and later sections
                    // that copy FR and IR from objCalc start from these.
                    objCalc.IR = objclsGetUnits.IR;
                    objCalc.FR = objclsGetUnits.FR;
                    objCalc.OriginalFR = objCalc.FR;
                    objCalc.OriginalIR = objCalc.IR;

                    objCalc.dPresentReading = objCalc.lstMeterDetails[cntmeter].dPresentReading;
                    objCalc.IR = objCalc.lstMeterDetails[cntmeter].IR;
                    objCalc.Kvahp = objCalc.lstMeterDetails[cntmeter].Kvahp;
                    objCalc.dIRReadKVAh = objCalc.lstMeterDetails[cntmeter].dIRReadKVAh;

                }
                // iUnits becomes the sum of the counted meter units, or zero when the list is
                // empty.
                objCalc.iUnits = tmpiUnits;
            }
            else
            {
                // Single-meter accounts in status 3, on HT or tariff 941, with no kVAh present
                // reading and a positive present reading, send the additional kW units to
                // GetUnits. The same test decides the kVAh deduction from MCUnits before the
                // demand section.
                if (objCalc.sCurMnthMeterStatus == "3" && (objCalc.TariffCategory == "HT" || objCalc.TariffCode == 941) && objCalc.Kvahp == 0 && objCalc.dPresentReading > 0)
                {
                    objclsGetUnits.additionalUnit = objCalc.Additional_units_kw;
                }
                objCalc.iUnits = GetUnits.CalculateUnits(objclsGetUnits);
            }
            // DialOverUnits keeps the units as first derived, before any calculator replaces
            // iUnits. For client 200 LT outside tariff 941, those units also become
            // DialOverUnitskwh. The HT and 941 side can get that value only from the status 5
            // calculation.
            objCalc.DialOverUnits = objCalc.iUnits;
            if (objCalc.ClientCode == 200)
            {
                if (objCalc.TariffCategory == "LT" && !(objCalc.TariffCode == 941))
                {
                    objCalc.DialOverUnitskwh = objCalc.iUnits;
                }
            }

            #endregion UNITS

            // Charges are calculated only for installation status 3 with DTCFailureFlag 0.
            // Otherwise control goes straight to TDS and the net amount, which then work from the
            // charge fields as they arrived on the object.
            if (objCalc.InstalationStatus == 3 && objCalc.DTCFailureFlag == 0)
            {
                var status = objCalc.sCurMnthMeterStatus;
                int noOfDays, txPerdate;
                // Statuses 3, 5, 36 and 37 bill BM_Month plus DL_Month months and compare the
                // reading day with ActualReadingDate. Other statuses bill BM_Month and compare
                // with the previous reading date. Daydiff is 1 only when both dates fall on the
                // same day of the month, for example day 15 and day 15; day 15 against day 16
                // gives 0.
                if (status == "3" || status == "5" || status == "36" || status == "37")
                {
                    objCalc.BM = objCalc.BM_Month + objCalc.DL_Month;

                    // Formatting with "dd" and parsing back yields the day of the month.
                    // Convert.ToDateTime parses with the current culture and throws on text it
                    // cannot read, which fails the whole bill through the catch.
                    noOfDays = Convert.ToInt32(Convert.ToDateTime(objCalc.sReadingDate).ToString("dd"));
                    txPerdate = Convert.ToInt32(Convert.ToDateTime(objCalc.ActualReadingDate).ToString("dd"));
                    if (noOfDays == txPerdate)
                    {
                        objCalc.Daydiff = 1;
                    }
                    else
                    {
                        objCalc.Daydiff = 0;
                    }
                }
                else
                {
                    objCalc.BM = objCalc.BM_Month;

                    noOfDays = Convert.ToInt32(Convert.ToDateTime(objCalc.sReadingDate).ToString("dd"));
                    txPerdate = Convert.ToInt32(Convert.ToDateTime(objCalc.prevreadingdate).ToString("dd"));
                    if (noOfDays == txPerdate)
                    {
                        objCalc.Daydiff = 1;
                    }
                    else
                    {
                        objCalc.Daydiff = 0;
                    }
                }

                // Client 100 with wheeled or open-access energy gets a separate energy-tax
                // calculation. Its result is stored as dECTaxWheeledOAConsum for the tax step, and
                // its returned units and slab lists replace the current ones.
                if (((objCalc.dTotalWheeledEnergy > 0 ||
                    objCalc.dOpenAccessConsumed > 0) && objCalc.ClientCode == 100))
                {
                    clsGetECTax objclsGetECTax = new clsGetECTax();
                    objclsGetECTax.sReadingDate = objCalc.sReadingDate;
                    objclsGetECTax.Daydiff = objCalc.Daydiff;
                    objclsGetECTax.BM = objCalc.BM;
                    objclsGetECTax.sCurMnthMeterStatus = objCalc.sCurMnthMeterStatus;
                    objclsGetECTax.AverageUnits = objCalc.AverageUnits;
                    objclsGetECTax.Units = objCalc.iUnits;
                    objclsGetECTax.MeterConstant = objCalc.MeterConstant;
                    objclsGetECTax.MCUnits = objCalc.MCUnits;
                    objclsGetECTax.NoofConn = objCalc.NoofConn;
                    objclsGetECTax.dCaptiveEnergy = objCalc.dCaptiveEnergy;
                    objclsGetECTax.AssessedUnits = objCalc.AssessedUnits;
                    objclsGetECTax.dOpenAccessConsumed = objCalc.dOpenAccessConsumed;
                    objclsGetECTax.morning_consumption = objCalc.morning_consumption;
                    objclsGetECTax.normal_consumption = objCalc.normal_consumption;
                    objclsGetECTax.onpeak_consumption = objCalc.onpeak_consumption;
                    objclsGetECTax.offpeak_consumption = objCalc.offpeak_consumption;
                    objclsGetECTax.TariffCode = objCalc.TariffCode;
                    objclsGetECTax.sTariff = objCalc.sTariff;
                    objclsGetECTax.EC = objCalc.EC;
                    objclsGetECTax.BulksupplyDetails = objCalc.BulksupplyDetails;
                    objclsGetECTax.TariffCategory = objCalc.TariffCategory;
                    objclsGetECTax.ClientCode = objCalc.ClientCode;

                    GetECTax objEC = new GetECTax();
                    objEC.objclsGetECTax = objclsGetECTax;
                    // Enumerable.Cast converts element by element and throws InvalidCastException
                    // for any slab entry that is not a clsGetECTax. The slab list must hold that
                    // type for this step to go through.
                    objEC.lstECSlabDetails = new List<clsGetECTax>(objCalc.lstECSlabDetails.Cast<clsGetECTax>());
                    objEC = objEC.CalculateECTax(objEC);

                    objCalc.dECTaxWheeledOAConsum = objEC.objclsGetECTax.EC;
                    objCalc.BulksupplyDetails = objEC.objclsGetECTax.BulksupplyDetails;
                    // iUnits now holds the units returned by the energy-tax calculation, and the
                    // next section re-derives them from readings.
                    objCalc.iUnits = objEC.objclsGetECTax.Units;
                    objCalc.lstECSlabDetails = new List<clsGetEC>(objEC.lstECSlabDetails.Cast<clsGetEC>());
                    objCalc.lstECSlabDetailsTemp = new List<clsGetEC>(objEC.lstECSlabDetailsTemp.Cast<clsGetEC>());
                }

                #region SRFTP REOPEN

                // Units are re-derived from the readings for the refusal check and net generation,
                // because the energy-tax step may have replaced iUnits.
                clsGetUnits objclsGetUnits1 = new clsGetUnits();
                objclsGetUnits1.sCurMnthMeterStatus = objCalc.sCurMnthMeterStatus;
                objclsGetUnits1.AverageUnits = objCalc.AverageUnits;
                objclsGetUnits1.FR = objCalc.FR;
                objclsGetUnits1.IR = objCalc.IR;
                objclsGetUnits1.Load = objCalc.Load;
                objclsGetUnits1.LoadFactor = objCalc.LoadFactor;
                objclsGetUnits1.ClientCode = objCalc.ClientCode;
                objclsGetUnits1.TariffCode = objCalc.TariffCode;
                objclsGetUnits1.KW_KVAH_FLAG = objCalc.KW_KVAH_FLAG;
                objclsGetUnits1.Mtr_Connected = objCalc.Mtr_Connected;
                objclsGetUnits1.TariffCategory = objCalc.TariffCategory;
                objclsGetUnits1.Mtr_Connected = objCalc.Mtr_Connected;
                objclsGetUnits1.TariffCategory = objCalc.TariffCategory;
                objclsGetUnits1.FeederType = objCalc.FeederType;
                objclsGetUnits1.MeterConstant = objCalc.MeterConstant;
                objclsGetUnits1.Mtrtest_units = objCalc.Mtrtest_units;
                objclsGetUnits1.Mtrtest_avg_units = objCalc.Mtrtest_avg_units;
                if (objCalc.TwoMeterFlag == 1)
                {
                    double tmpiUnits = 0;
                    int statusFlag = 0;
                    // This pass repeats the per-meter rule: only the first status 2 or 7 meter
                    // counts, scaled by BM_Month and rounded to two decimals. Unlike the first
                    // pass, it leaves the present-reading and kVAh fields untouched and updates
                    // only FR and IR.
                    for (var cntmeter = 0; cntmeter < objCalc.lstMeterDetails.Count; cntmeter++)
                    {
                        objclsGetUnits1.FR = objCalc.lstMeterDetails[cntmeter].Kvahp;
                        objclsGetUnits1.IR = objCalc.lstMeterDetails[cntmeter].dIRReadKVAh;
                        objclsGetUnits1.MeterConstant = objCalc.lstMeterDetails[cntmeter].MeterConstant;
                        objclsGetUnits1.sCurMnthMeterStatus = objCalc.lstMeterDetails[cntmeter].CurMeterStatus;

                        double tmpMtrunits = GetUnits.CalculateUnits(objclsGetUnits1);
                        if (statusFlag == 1 && (objclsGetUnits1.sCurMnthMeterStatus == "7" || objclsGetUnits1.sCurMnthMeterStatus == "2"))
                        {
                            tmpMtrunits = 0;
                        }
                        else if (objclsGetUnits1.sCurMnthMeterStatus == "7" || objclsGetUnits1.sCurMnthMeterStatus == "2")
                        {
                            tmpMtrunits = Convert.ToDouble((tmpMtrunits * objCalc.BM_Month).ToString("0##.##"));
                            statusFlag = 1;
                        }

                        objCalc.lstMeterDetails[cntmeter].dConsideredConsumption = tmpMtrunits;
                        tmpiUnits = tmpiUnits + tmpMtrunits;
                        objCalc.IR = objclsGetUnits1.IR;
                        objCalc.FR = objclsGetUnits1.FR;

                    }
                    objCalc.iUnits = tmpiUnits;
                }
                else
                {
                    if (objCalc.sCurMnthMeterStatus == "3" && (objCalc.TariffCategory == "HT" || objCalc.TariffCode == 941) && objCalc.Kvahp == 0 && objCalc.dPresentReading > 0)
                    {
                        objclsGetUnits1.additionalUnit = objCalc.Additional_units_kw;
                    }
                    objCalc.iUnits = GetUnits.CalculateUnits(objclsGetUnits1);
                }

                // A bill is refused when units are negative with no kVAh reading, or when units
                // plus the displayed additional units are still negative. HT and tariff 941 add
                // the kVAh figure, others the kW one. Example: iUnits −50 plus 30 gives −20 and is
                // refused, while −50 plus 60 with a kVAh reading passes. The early return skips
                // TDS, the net amount and the BMD restore.
                if (objCalc.TariffCategory == "HT" || (objCalc.TariffCode == 941))
                {
                    if ((objCalc.iUnits < 0 && objCalc.Kvahp == 0) || (objCalc.iUnits + objCalc.displayAdditional_units_kvah < 0))
                    {
                        objCalc.StatusId = -1;
                        objCalc.message = "Bill cannot be proceed due to excess negative net consumption";
                        return objCalc;
                    }
                }
                else
                {
                    if ((objCalc.iUnits < 0 && objCalc.Kvahp == 0) || (objCalc.iUnits + objCalc.displayAdditional_units_kw < 0))
                    {
                        objCalc.StatusId = -1;
                        objCalc.message = "Bill cannot be proceed due to excess negative net consumption";
                        return objCalc;
                    }
                }

                // Export units are recomputed only when some net generation is recorded. Client
                // 100, and client 200 on LT, store them as dNetGeneration; client 200 on HT stores
                // them as dNetGenerationKVAH. Any other client keeps both values as received.
                if (objCalc.dNetGeneration > 0 || objCalc.dNetGenerationKVAH > 0)
                {
                    clsGetExportUnits objclsExportUnits = new clsGetExportUnits();
                    objclsExportUnits.sCurMnthMeterStatus = objCalc.sCurMnthMeterStatus;
                    objclsExportUnits.AverageUnits = objCalc.AverageUnits;
                    objclsExportUnits.dExpPreviousReading = objCalc.dExpPreviousReading;
                    objclsExportUnits.dExpPreviousReadingKVAH = objCalc.dExpPreviousReadingKVAh;
                    objclsExportUnits.dExpPresentReading = objCalc.dExpPresentReading;
                    objclsExportUnits.dExpPresentReadingKVAh = objCalc.dExpPresentReadingKVAh;
                    objclsExportUnits.MeterConstantSecondary = objCalc.MeterConstantSecondary;
                    objclsExportUnits.TariffCategory = objCalc.TariffCategory;
                    objclsExportUnits.clientCode = objCalc.ClientCode;

                    if (((objCalc.ClientCode == 100)) || ((objCalc.ClientCode == 200) && (objCalc.TariffCategory == "LT")))
                        objCalc.dNetGeneration = GetExportUnits.CalculateExpUnits(objclsExportUnits);
                    else if ((objCalc.ClientCode == 200) && (objCalc.TariffCategory == "HT"))
                        objCalc.dNetGenerationKVAH = GetExportUnits.CalculateExpUnits(objclsExportUnits);

                    // The positive check repeats after the recomputation, so an export result of
                    // zero or less skips the energy tax on it. The result is kept as dECTaxSRFTP
                    // for the tax step.
                    if (objCalc.dNetGeneration > 0 || objCalc.dNetGenerationKVAH > 0)
                    {
                        clsGetECTax objclsGetECTax = new clsGetECTax();
                        objclsGetECTax.sReadingDate = objCalc.sReadingDate;
                        objclsGetECTax.Daydiff = objCalc.Daydiff;
                        objclsGetECTax.BM = objCalc.BM;
                        objclsGetECTax.sCurMnthMeterStatus = objCalc.sCurMnthMeterStatus;
                        objclsGetECTax.AverageUnits = objCalc.AverageUnits;
                        objclsGetECTax.Units = objCalc.iUnits;
                        objclsGetECTax.MeterConstant = objCalc.MeterConstant;
                        objclsGetECTax.MCUnits = objCalc.MCUnits;
                        objclsGetECTax.NoofConn = objCalc.NoofConn;
                        objclsGetECTax.dCaptiveEnergy = objCalc.dCaptiveEnergy;
                        objclsGetECTax.AssessedUnits = objCalc.AssessedUnits;
                        objclsGetECTax.dOpenAccessConsumed = objCalc.dOpenAccessConsumed;
                        objclsGetECTax.morning_consumption = objCalc.morning_consumption;
                        objclsGetECTax.normal_consumption = objCalc.normal_consumption;
                        objclsGetECTax.onpeak_consumption = objCalc.onpeak_consumption;
                        objclsGetECTax.offpeak_consumption = objCalc.offpeak_consumption;
                        objclsGetECTax.TariffCode = objCalc.TariffCode;
                        objclsGetECTax.sTariff = objCalc.sTariff;
                        objclsGetECTax.EC = objCalc.EC;
                        objclsGetECTax.BulksupplyDetails = objCalc.BulksupplyDetails;
                        objclsGetECTax.TariffCategory = objCalc.TariffCategory;
                        objclsGetECTax.ClientCode = objCalc.ClientCode;

                        GetECTax objEC = new GetECTax();
                        objEC.objclsGetECTax = objclsGetECTax;
                        objEC.lstECSlabDetails = new List<clsGetECTax>(objCalc.lstECSlabDetails.Cast<clsGetECTax>());
                        objEC = objEC.CalculateECTax(objEC);
                        objCalc.dECTaxSRFTP = objEC.objclsGetECTax.EC;
                        objCalc.BulksupplyDetails = objEC.objclsGetECTax.BulksupplyDetails;
                        // As with the open-access tax, units and slab lists are replaced by this
                        // calculation's output.
                        objCalc.iUnits = objEC.objclsGetECTax.Units;
                        objCalc.lstECSlabDetails = new List<clsGetEC>(objEC.lstECSlabDetails.Cast<clsGetEC>());
                        objCalc.lstECSlabDetailsTemp = new List<clsGetEC>(objEC.lstECSlabDetailsTemp.Cast<clsGetEC>());
                    }
                }
                #endregion SRFTP REOPEN

                #region RE-OPEN COULD NOT OPEN
                // Units are derived from the readings once more before VEU and the energy charge,
                // since the net-generation tax may have replaced them.
                objclsGetUnits1 = new clsGetUnits();
                objclsGetUnits1.sCurMnthMeterStatus = objCalc.sCurMnthMeterStatus;
                objclsGetUnits1.AverageUnits = objCalc.AverageUnits;
                objclsGetUnits1.FR = objCalc.FR;
                objclsGetUnits1.IR = objCalc.IR;
                objclsGetUnits1.Load = objCalc.Load;
                objclsGetUnits1.LoadFactor = objCalc.LoadFactor;
                objclsGetUnits1.ClientCode = objCalc.ClientCode;
                objclsGetUnits1.TariffCode = objCalc.TariffCode;
                objclsGetUnits1.KW_KVAH_FLAG = objCalc.KW_KVAH_FLAG;
                objclsGetUnits1.Mtr_Connected = objCalc.Mtr_Connected;
                objclsGetUnits1.TariffCategory = objCalc.TariffCategory;
                objclsGetUnits1.Mtr_Connected = objCalc.Mtr_Connected;
                objclsGetUnits1.TariffCategory = objCalc.TariffCategory;
                objclsGetUnits1.FeederType = objCalc.FeederType;
                objclsGetUnits1.MeterConstant = objCalc.MeterConstant;
                objclsGetUnits1.Mtrtest_units = objCalc.Mtrtest_units;
                objclsGetUnits1.Mtrtest_avg_units = objCalc.Mtrtest_avg_units;
                if (objCalc.TwoMeterFlag == 1)
                {
                    double tmpiUnits = 0;
                    int statusFlag = 0;
                    for (var cntmeter = 0; cntmeter < objCalc.lstMeterDetails.Count; cntmeter++)
                    {
                        objclsGetUnits1.FR = objCalc.lstMeterDetails[cntmeter].Kvahp;

                        objclsGetUnits1.IR = objCalc.lstMeterDetails[cntmeter].dIRReadKVAh;
                        objclsGetUnits1.MeterConstant = objCalc.lstMeterDetails[cntmeter].MeterConstant;
                        objclsGetUnits1.sCurMnthMeterStatus = objCalc.lstMeterDetails[cntmeter].CurMeterStatus;

                        double tmpMtrunits = GetUnits.CalculateUnits(objclsGetUnits1);
                        if (statusFlag == 1 && (objclsGetUnits1.sCurMnthMeterStatus == "7" || objclsGetUnits1.sCurMnthMeterStatus == "2"))
                        {
                            tmpMtrunits = 0;
                        }
                        else if (objclsGetUnits1.sCurMnthMeterStatus == "7" || objclsGetUnits1.sCurMnthMeterStatus == "2")
                        {
                            // In this pass, the first status 2 or 7 meter's units are scaled by
                            // BM_Month without the two-decimal rounding the other passes apply.
                            // This figure can therefore carry more decimals.
                            tmpMtrunits = tmpMtrunits * objCalc.BM_Month;
                            statusFlag = 1;
                        }

                        objCalc.lstMeterDetails[cntmeter].dConsideredConsumption = tmpMtrunits;
                        tmpiUnits = tmpiUnits + tmpMtrunits;
                        objCalc.IR = objclsGetUnits1.IR;
                        objCalc.FR = objclsGetUnits1.FR;

                    }
                    objCalc.iUnits = tmpiUnits;
                }
                else
                {
                    if (objCalc.sCurMnthMeterStatus == "3" && (objCalc.TariffCategory == "HT" || objCalc.TariffCode == 941) && objCalc.Kvahp == 0 && objCalc.dPresentReading > 0)
                    {
                        objclsGetUnits1.additionalUnit = objCalc.Additional_units_kw;
                    }
                    objCalc.iUnits = GetUnits.CalculateUnits(objclsGetUnits1);
                }
                #endregion RE-OPEN COULD NOT OPEN

                #region VEU GENERATION
                // VEU is calculated only when TODFlag is not 1; otherwise VEU keeps the value it
                // came with. The object CalcVEU returns is not used: VEU is read from the request
                // object that was handed in.
                if (objCalc.TODFlag != 1)
                {
                    clsGetVEU objclsGetVEU = new clsGetVEU();
                    objclsGetVEU.Loadkw = objCalc.Loadkw;
                    objclsGetVEU.LoadHp = objCalc.LoadHp;
                    objclsGetVEU.MeterConstant = objCalc.MeterConstant;
                    objclsGetVEU.RecordedBMD = objCalc.RecordedBMD;
                    objclsGetVEU.iUnits = objCalc.iUnits;
                    objclsGetVEU.MCUnits = objCalc.MCUnits;
                    objclsGetVEU.TODFlag = objCalc.TODFlag;
                    objclsGetVEU.ClientCode = objCalc.ClientCode;
                    objclsGetVEU.TariffCode = objCalc.TariffCode;
                    objclsGetVEU.dContractDemandKVA = objCalc.dContractDemandKVA;
                    objclsGetVEU.TariffCategory = objCalc.TariffCategory;
                    objclsGetVEU.Mtr_Connected = objCalc.Mtr_Connected;
                    objclsGetVEU.dOpenAccessConsumed = objCalc.dOpenAccessConsumed;
                    objclsGetVEU.sReadingDate = objCalc.sReadingDate;
                    objclsGetVEU.TwoMeterFlag = objCalc.TwoMeterFlag;
                    objclsGetVEU.LTHT_Flag = objCalc.LTHT_Flag;
                    objclsGetVEU.dNetGeneration = objCalc.dNetGeneration;
                    objclsGetVEU.dNetGenerationKVAH = objCalc.dNetGenerationKVAH;
                    objclsGetVEU.dNetConsumption = objCalc.dNetConsumption;


                    GetVEU objveu = new GetVEU();
                    objveu.objclsGetVEU = objclsGetVEU;
                    objveu.CalcVEU(objveu);
                    objveu.objclsGetVEU = objclsGetVEU;
                    objCalc.VEU = objveu.objclsGetVEU.VEU;
                }
                #endregion VEU GENERATION

                #region CALCULATE ENERGY CHARGES
                // The main energy-charge request carries the freshly derived units both as Units
                // and as GJ_Units. Client 200 sends the "1" variants of the normal, on-peak and
                // off-peak TOD consumption and no morning figure. Other clients send all four
                // plain fields.
                clsGetEC objclsGetEC = new clsGetEC();
                objclsGetEC.sReadingDate = objCalc.sReadingDate;
                objclsGetEC.Daydiff = objCalc.Daydiff;
                objclsGetEC.BM = objCalc.BM;
                objclsGetEC.sCurMnthMeterStatus = objCalc.sCurMnthMeterStatus;
                objclsGetEC.AverageUnits = objCalc.AverageUnits;
                objclsGetEC.Units = objCalc.iUnits;
                objclsGetEC.GJ_Units = objCalc.iUnits;
                objclsGetEC.MeterConstant = objCalc.MeterConstant;
                objclsGetEC.MCUnits = objCalc.MCUnits;
                objclsGetEC.NoofConn = objCalc.NoofConn;
                objclsGetEC.AssessedUnits = objCalc.AssessedUnits;
                objclsGetEC.dOpenAccessConsumed = objCalc.dOpenAccessConsumed;
                objclsGetEC.TariffCode = objCalc.TariffCode;
                objclsGetEC.sTariff = objCalc.sTariff;
                if (objCalc.ClientCode == 200)
                {
                    objclsGetEC.dTODNormalBillConsp = objCalc.dTODNormalBillConsp1;
                    objclsGetEC.dTODOnBillConsp = objCalc.dTODOnBillConsp1;
                    objclsGetEC.dTODOffBillConsp = objCalc.dTODOffBillConsp1;
                }
                else
                {
                    objclsGetEC.dTODMorningBillConsp = objCalc.dTODMorningBillConsp;
                    objclsGetEC.dTODNormalBillConsp = objCalc.dTODNormalBillConsp;
                    objclsGetEC.dTODOnBillConsp = objCalc.dTODOnBillConsp;
                    objclsGetEC.dTODOffBillConsp = objCalc.dTODOffBillConsp;
                }
                objclsGetEC.dTotalWheeledEnergy = objCalc.dTotalWheeledEnergy;
                objclsGetEC.OpenAccessUnits = objCalc.OpenAccessUnits;
                objclsGetEC.dNetConsumptionSecondary = objCalc.dNetConsumptionSecondary;
                objclsGetEC.dNetConsumption = objCalc.dNetConsumption;
                objclsGetEC.dSubMeterConsumption = objCalc.dSubMeterConsumption;
                objclsGetEC.dNetGeneration = objCalc.dNetGeneration;
                objclsGetEC.dNetGenerationKVAH = objCalc.dNetGenerationKVAH;
                objclsGetEC.TariffCategory = objCalc.TariffCategory;
                objclsGetEC.ClientCode = objCalc.ClientCode;
                objclsGetEC.PreveiousReadingDate = objCalc.prevreadingdate;
                objclsGetEC.VEU = objCalc.VEU;
                objclsGetEC.Mtr_Connected = objCalc.Mtr_Connected;
                objclsGetEC.AccountId = objCalc.shiddenAccountid;
                objclsGetEC.PreveiousReadingDate = objCalc.prevreadingdate;
                objclsGetEC.LTHT_Flag = objCalc.LTHT_Flag;
                objclsGetEC.Is_permanent_flag = objCalc.Is_permanent_flag;
                GetEC objecEC = new GetEC();
                objecEC.objclsGetEC = objclsGetEC;
                // The calculator's units, bulk-supply details, slab lists and final rate replace
                // the current ones. LastECRate is read later by the excess demand calculation.
                objecEC = objecEC.CalculateEC(objecEC);
                objCalc.EC = objecEC.objclsGetEC.EC;
                objCalc.BulksupplyDetails = objecEC.objclsGetEC.BulksupplyDetails;
                objCalc.iUnits = objecEC.objclsGetEC.Units;
                objCalc.lstECSlabDetails = new List<clsGetEC>(objecEC.lstECSlabDetails.Cast<clsGetEC>());
                objCalc.lstECSlabDetailsTemp = new List<clsGetEC>(objecEC.lstECSlabDetailsTemp.Cast<clsGetEC>());
                objCalc.LastECRate = objecEC.objclsGetEC.EECFinalRate;
                #endregion CALCULATE ENERGY CHARGES

                #region CALCULATE FIXED CHARGES
                // Fixed charges use their own months rule: tariff 110 bills BM_Month plus DL_Month
                // against ActualReadingDate, and any other tariff bills BM_Month against the
                // previous reading date, whatever the meter status. BM is reset to the status rule
                // after EED and EEC.
                if (objCalc.TariffCode == 110)
                {
                    objCalc.BM = objCalc.BM_Month + objCalc.DL_Month;

                    noOfDays = Convert.ToInt32(Convert.ToDateTime(objCalc.sReadingDate).ToString("dd"));
                    txPerdate = Convert.ToInt32(Convert.ToDateTime(objCalc.ActualReadingDate).ToString("dd"));
                    if (noOfDays == txPerdate)
                    {
                        objCalc.Daydiff = 1;
                    }
                    else
                    {
                        objCalc.Daydiff = 0;
                    }
                }
                else
                {
                    objCalc.BM = objCalc.BM_Month;

                    noOfDays = Convert.ToInt32(Convert.ToDateTime(objCalc.sReadingDate).ToString("dd"));
                    txPerdate = Convert.ToInt32(Convert.ToDateTime(objCalc.prevreadingdate).ToString("dd"));
                    if (noOfDays == txPerdate)
                    {
                        objCalc.Daydiff = 1;
                    }
                    else
                    {
                        objCalc.Daydiff = 0;
                    }
                }

                // HT accounts take their fixed charge from the contract-demand calculation on
                // dContractKVALoad. LT accounts without a sub-meter go through the branches below,
                // and any other account keeps FC as it came.
                if (objCalc.TariffCategory == "HT")
                {
                    clsGetContractDemand clsGetContractDemand = new clsGetContractDemand();
                    clsGetContractDemand.sReadingDate = objCalc.sReadingDate;
                    clsGetContractDemand.Daydiff = objCalc.Daydiff;
                    clsGetContractDemand.BM = objCalc.BM;
                    clsGetContractDemand.TariffCode = objCalc.TariffCode;
                    clsGetContractDemand.FC = objCalc.FC;
                    clsGetContractDemand.dContractKVALoad = objCalc.dContractKVALoad;
                    clsGetContractDemand.dBMDCalcRate = objCalc.dBMDCalcRate;
                    clsGetContractDemand.DTCFailureBM = objCalc.DTCFailureBM;
                    clsGetContractDemand.Diss_Reconn_BM = objCalc.Diss_Reconn_BM;
                    clsGetContractDemand.AccountId = objCalc.shiddenAccountid;
                    clsGetContractDemand.PrevReadingDate = objCalc.prevreadingdate;
                    clsGetContractDemand.ClientCode = objCalc.ClientCode;
                    clsGetContractDemand.Load = objCalc.Load;

                    GetContractDemand objGetContractDemand = new GetContractDemand();
                    objGetContractDemand.objclsGetContractDemand = clsGetContractDemand;
                    objGetContractDemand = objGetContractDemand.CaluclateContractDemand(objGetContractDemand);
                    objCalc.lstContractDemandSlabDetails = new List<clsGetContractDemand>(objGetContractDemand.lstFCSlabDetails.Cast<clsGetContractDemand>());
                    objCalc.lstContractDemandSlabDetailsTemp = new List<clsGetContractDemand>(objGetContractDemand.lstFCSlabDetailsTemp.Cast<clsGetContractDemand>());
                    objCalc.FC = objGetContractDemand.objclsGetContractDemand.FC;
                    objCalc.LastFCRate = objGetContractDemand.objclsGetContractDemand.LastFCRate;
                }
                else
                {
                    if (objCalc.iSubMeterFlag != 1 && objCalc.TariffCategory == "LT")
                    {
                        // Client 200 on tariff "113" pays no fixed charge when units are at or
                        // under bplUnits. Example with the fallback of 30: 25 units give FC 0,
                        // while 31 units go to the calculator.
                        if (objCalc.ClientCode == 200 && objCalc.sTariff == "113" && objCalc.iUnits <= bplUnits)
                        {
                            objCalc.FC = 0;
                        }
                        else
                        {
                            clsGetFC objclsGetFC = new clsGetFC();
                            objclsGetFC.sReadingDate = objCalc.sReadingDate;
                            objclsGetFC.Daydiff = objCalc.Daydiff;
                            objclsGetFC.BM = objCalc.BM;
                            objclsGetFC.sTariff = objCalc.sTariff;
                            objclsGetFC.TariffCode = objCalc.TariffCode;
                            objclsGetFC.FC = objCalc.FC;
                            // For LT, the fixed-charge calculator receives the contract demand in
                            // kVA as dContractKVALoad, not the load chosen in the demand section.
                            objclsGetFC.dContractKVALoad = objCalc.dContractDemandKVA;
                            objclsGetFC.dBMDCalcRate = objCalc.dBMDCalcRate;
                            objclsGetFC.Units = objCalc.iUnits;
                            objclsGetFC.Load = objCalc.Load;
                            objclsGetFC.LoadinHP = objCalc.LoadinHP;
                            objclsGetFC.TODFlag = objCalc.TODFlag;
                            objclsGetFC.RecordedBMD = objCalc.RecordedBMD;
                            objclsGetFC.ActualLoadinHP = objCalc.ActualLoadinHP;
                            objclsGetFC.TariffCategory = objCalc.TariffCategory;
                            objclsGetFC.ClientCode = objCalc.ClientCode;
                            objclsGetFC.NoofConn = objCalc.NoofConn;
                            objclsGetFC.DTCFailureBM = objCalc.DTCFailureBM;
                            objclsGetFC.Diss_Reconn_BM = objCalc.Diss_Reconn_BM;
                            objclsGetFC.AccountId = objCalc.shiddenAccountid;
                            objclsGetFC.PrevReadingDate = objCalc.prevreadingdate;
                            objclsGetFC.Is_permanent_flag = objCalc.Is_permanent_flag;
                            GetFC objGetFC = new GetFC();
                            // Client 200 tariff 642 builds FC from LampTypeGrdData. Records are
                            // separated by '|' and fields by '-', in the order type, name, count,
                            // rate, amount, watt. The loop stops one short of the split length, so
                            // the piece after a trailing '|' is dropped. Example:
                            // "1-A-10-5-50-40|2-B-4-5-20-60|" gives FC 70 and two lamp entries.
                            if (objclsGetFC.TariffCode == 642 && objclsGetFC.ClientCode == 200)
                            {
                                objCalc.FC = 0;
                                var LampTypeData = objCalc.LampTypeGrdData.Split( '|');
                                for (var i = 0; i < LampTypeData.Length - 1; i++)
                                {
                                    var Category_data = LampTypeData[i].Split('-');
                                    // Each record's amount adds to FC. A record with fewer than
                                    // six fields, or with text that will not convert, throws into
                                    // the catch; the rate field must be a whole number. Entries
                                    // are appended to lstLampTypeDetails, which the electricity
                                    // duty step reads for total wattage.
                                    objCalc.FC = objCalc.FC + Convert.ToDouble(Category_data[4]);
                                    objCalc.lstLampTypeDetails.Add(new BillGeneration
                                    {
                                        sLampType = Convert.ToInt32(Category_data[0]),
                                        Lamp_Type_Name = Convert.ToString(Category_data[1]),
                                        sNoOfLamps = Convert.ToInt32(Category_data[2]),
                                        sLampRate = Convert.ToInt32(Category_data[3]),
                                        sTotalLampAmount = Convert.ToDouble(Category_data[4]),
                                        sLampWatt = Convert.ToDouble(Category_data[5])
                                    });
                                }
                                // One summary slab row records the lamp count and the total
                                // amount, with rate 0.
                                objCalc.lstFCSlabDetailsTemp.Add(new ZALDENIX.CALCULATION.clsGetFC
                                {
                                    FCRateSlab = 0,
                                    FCUnitsSlab = objCalc.NoOfLamps,
                                    FCSlabAmount = objCalc.FC,
                                    FCUnitofMeasure = "KW"
                                });
                            }
                            else if (objclsGetFC.TariffCode == 332 && objclsGetFC.ClientCode == 200)
                            {
                                // Tariff 332 for client 200 prices poles and amplifiers from the
                                // first returned row, treating DBNull as 0, and multiplies each by
                                // BM. Example: 100, 50 and 25 with BM 2 give FC 350. With no rows
                                // returned, FC keeps its incoming value and no slab row is added.
                                DataTable dt = objGetFC.GetCableTVAmount(objCalc.NOOFPoles, objCalc.NOOFLineAmplifiers, objCalc.NOOFPassAmplifiers, objCalc.sReadingDate);
                                if (dt.Rows.Count > 0)
                                {
                                    objCalc.PoleAmt = dt.Rows[0]["pole_amt"] is DBNull ? 0 : Convert.ToDouble(dt.Rows[0]["pole_amt"]);
                                    objCalc.LineAmplifierAmt = dt.Rows[0]["line_amplifier_amt"] is DBNull ? 0 : Convert.ToDouble(dt.Rows[0]["line_amplifier_amt"]);
                                    objCalc.PassAmplifierAmt = dt.Rows[0]["pass_amplifier_amt"] is DBNull ? 0 : Convert.ToDouble(dt.Rows[0]["pass_amplifier_amt"]);
                                    objCalc.PoleAmt = objCalc.PoleAmt * objCalc.BM;
                                    objCalc.LineAmplifierAmt = objCalc.LineAmplifierAmt * objCalc.BM;
                                    objCalc.PassAmplifierAmt = objCalc.PassAmplifierAmt * objCalc.BM;

                                    objCalc.lstFCSlabDetailsTemp.Add(new ZALDENIX.CALCULATION.clsGetFC
                                    {
                                        FCRateSlab = 10,
                                        FCUnitsSlab = objCalc.NOOFPoles,
                                        FCSlabAmount = (objCalc.PoleAmt + objCalc.LineAmplifierAmt + objCalc.PassAmplifierAmt),
                                        FCUnitofMeasure = "KW"
                                    });
                                    objCalc.FC = objCalc.PoleAmt + objCalc.LineAmplifierAmt + objCalc.PassAmplifierAmt;
                                }
                            }
                            else
                            {
                                // Every other LT tariff goes through the general fixed-charge
                                // calculator. It also supplies LastFCRate, which the excess demand
                                // step uses.
                                objGetFC.objclsGetFC = objclsGetFC;
                                objGetFC = objGetFC.CaluclateFC(objGetFC);
                                objCalc.lstFCSlabDetails = new List<clsGetFC>(objGetFC.lstFCSlabDetails.Cast<clsGetFC>());
                                objCalc.lstFCSlabDetailsTemp = new List<clsGetFC>(objGetFC.lstFCSlabDetailsTemp.Cast<clsGetFC>());
                                objCalc.FC = objGetFC.objclsGetFC.FC;
                                objCalc.LastFCRate = objGetFC.objclsGetFC.LastFCRate;
                            }
                        }
                    }
                }
                #endregion CALCULATE FIXED CHARGES

                #region CALCULATE EED AND EEC
                // Units are derived afresh from the readings before excess demand and energy,
                // because the energy-charge calculator replaced iUnits.
                objclsGetUnits1 = new clsGetUnits();
                objclsGetUnits1.sCurMnthMeterStatus = objCalc.sCurMnthMeterStatus;
                objclsGetUnits1.AverageUnits = objCalc.AverageUnits;
                objclsGetUnits1.FR = objCalc.FR;
                objclsGetUnits1.IR = objCalc.IR;
                objclsGetUnits1.Load = objCalc.Load;
                objclsGetUnits1.LoadFactor = objCalc.LoadFactor;
                objclsGetUnits1.ClientCode = objCalc.ClientCode;
                objclsGetUnits1.TariffCode = objCalc.TariffCode;
                objclsGetUnits1.KW_KVAH_FLAG = objCalc.KW_KVAH_FLAG;
                objclsGetUnits1.Mtr_Connected = objCalc.Mtr_Connected;
                objclsGetUnits1.TariffCategory = objCalc.TariffCategory;
                objclsGetUnits1.Mtr_Connected = objCalc.Mtr_Connected;
                objclsGetUnits1.TariffCategory = objCalc.TariffCategory;
                objclsGetUnits1.FeederType = objCalc.FeederType;
                objclsGetUnits1.MeterConstant = objCalc.MeterConstant;
                objclsGetUnits1.Mtrtest_units = objCalc.Mtrtest_units;
                objclsGetUnits1.Mtrtest_avg_units = objCalc.Mtrtest_avg_units;
                if (objCalc.TwoMeterFlag == 1)
                {
                    double tmpiUnits = 0;
                    int statusFlag = 0;
                    for (var cntmeter = 0; cntmeter < objCalc.lstMeterDetails.Count; cntmeter++)
                    {
                        objclsGetUnits1.FR = objCalc.lstMeterDetails[cntmeter].Kvahp;
                        objclsGetUnits1.IR = objCalc.lstMeterDetails[cntmeter].dIRReadKVAh;
                        objclsGetUnits1.MeterConstant = objCalc.lstMeterDetails[cntmeter].MeterConstant;
                        objclsGetUnits1.sCurMnthMeterStatus = objCalc.lstMeterDetails[cntmeter].CurMeterStatus;

                        double tmpMtrunits = GetUnits.CalculateUnits(objclsGetUnits1);
                        if (statusFlag == 1 && (objclsGetUnits1.sCurMnthMeterStatus == "7" || objclsGetUnits1.sCurMnthMeterStatus == "2"))
                        {
                            tmpMtrunits = 0;
                        }
                        else if (objclsGetUnits1.sCurMnthMeterStatus == "7" || objclsGetUnits1.sCurMnthMeterStatus == "2")
                        {
                            tmpMtrunits = Convert.ToDouble((tmpMtrunits * objCalc.BM_Month).ToString("0##.##"));
                            statusFlag = 1;
                        }

                        objCalc.lstMeterDetails[cntmeter].dConsideredConsumption = tmpMtrunits;
                        tmpiUnits = tmpiUnits + tmpMtrunits;
                        objCalc.IR = objclsGetUnits1.IR;
                        objCalc.FR = objclsGetUnits1.FR;
                    }
                    objCalc.iUnits = tmpiUnits;
                }
                else
                {
                    if (objCalc.sCurMnthMeterStatus == "3" && (objCalc.TariffCategory == "HT" || objCalc.TariffCode == 941) && objCalc.Kvahp == 0 && objCalc.dPresentReading > 0)
                    {
                        objclsGetUnits1.additionalUnit = objCalc.Additional_units_kw;
                    }
                    objCalc.iUnits = GetUnits.CalculateUnits(objclsGetUnits1);
                }

                clsGetEEDandEEC objclsGetEEDandEEC = new clsGetEEDandEEC();
                objclsGetEEDandEEC.Loadkw = objCalc.Loadkw;
                objclsGetEEDandEEC.LoadHp = objCalc.LoadHp;
                // dContractKVALoad for this request is the contract demand in kVA, not the load
                // chosen in the demand section.
                objclsGetEEDandEEC.dContractKVALoad = objCalc.dContractDemandKVA;
                objclsGetEEDandEEC.MeterConstant = objCalc.MeterConstant;
                objclsGetEEDandEEC.RecordedBMD = objCalc.RecordedBMD;
                objclsGetEEDandEEC.iUnits = objCalc.iUnits;
                objclsGetEEDandEEC.VEU = objCalc.VEU;
                objclsGetEEDandEEC.TariffCode = objCalc.TariffCode;
                objclsGetEEDandEEC.BM = objCalc.BM;
                objclsGetEEDandEEC.EC = objCalc.EC;
                objclsGetEEDandEEC.FCRate = objCalc.LastFCRate;
                objclsGetEEDandEEC.MCUnits = objCalc.MCUnits;
                objclsGetEEDandEEC.TODFlag = objCalc.TODFlag;
                objclsGetEEDandEEC.ClientCode = objCalc.ClientCode;
                objclsGetEEDandEEC.LastECRate = objCalc.LastECRate;
                objclsGetEEDandEEC.TariffCategory = objCalc.TariffCategory;
                objclsGetEEDandEEC.Mtr_Connected = objCalc.Mtr_Connected;
                objclsGetEEDandEEC.sReadingDate = objCalc.sReadingDate;
                objclsGetEEDandEEC.AccountId = objCalc.shiddenAccountid;
                objclsGetEEDandEEC.PrevReadingDate = objCalc.prevreadingdate;
                objclsGetEEDandEEC.TwoMeterFlag = objCalc.TwoMeterFlag;
                // TOD accounts skip this step and keep EED and EEC as they came; those values are
                // still rounded at the end. Results are read back from the request object, not
                // from a return value.
                if (objCalc.TODFlag != 1)
                {
                    GetEEDandEEC objGetEEDandEEC = new GetEEDandEEC();
                    objGetEEDandEEC.objclsGetEEDandEEC = objclsGetEEDandEEC;
                    objGetEEDandEEC.CalcExcesEnergyAndDemand(objGetEEDandEEC);
                    objGetEEDandEEC.objclsGetEEDandEEC = objclsGetEEDandEEC;
                    objCalc.EED = objGetEEDandEEC.objclsGetEEDandEEC.EED;
                    objCalc.EEC = objGetEEDandEEC.objclsGetEEDandEEC.EEC;
                    objCalc.lstEEDEECSlabDetails = new List<clsGetEEDandEEC>(objGetEEDandEEC.lstEEDEECSlabDetails.Cast<clsGetEEDandEEC>());
                }

                // BM goes back to the meter-status rule here because the fixed-charge step may
                // have used the tariff 110 rule. FAC, tax, rebates and the net amount use this
                // value.
                if (objCalc.sCurMnthMeterStatus == "3" || objCalc.sCurMnthMeterStatus == "5" || objCalc.sCurMnthMeterStatus == "36" || objCalc.sCurMnthMeterStatus == "37")
                {
                    objCalc.BM = objCalc.BM_Month + objCalc.DL_Month;
                }
                else
                {
                    objCalc.BM = objCalc.BM_Month;
                }
                #endregion CALCULATE EED AND EEC

                #region CALCULATION FAC CHARGES
                // Units are derived once more from the readings before FAC.
                objclsGetUnits = new clsGetUnits();
                objclsGetUnits.sCurMnthMeterStatus = objCalc.sCurMnthMeterStatus;
                objclsGetUnits.AverageUnits = objCalc.AverageUnits;
                objclsGetUnits.FR = objCalc.FR;
                objclsGetUnits.IR = objCalc.IR;
                objclsGetUnits.Load = objCalc.Load;
                objclsGetUnits.LoadFactor = objCalc.LoadFactor;
                objclsGetUnits.ClientCode = objCalc.ClientCode;
                objclsGetUnits.TariffCode = objCalc.TariffCode;
                objclsGetUnits.KW_KVAH_FLAG = objCalc.KW_KVAH_FLAG;
                objclsGetUnits.Mtr_Connected = objCalc.Mtr_Connected;
                objclsGetUnits.TariffCategory = objCalc.TariffCategory;
                objclsGetUnits.Mtr_Connected = objCalc.Mtr_Connected;
                objclsGetUnits.TariffCategory = objCalc.TariffCategory;
                objclsGetUnits.FeederType = objCalc.FeederType;
                objclsGetUnits.MeterConstant = objCalc.MeterConstant;
                objclsGetUnits.Mtrtest_units = objCalc.Mtrtest_units;
                objclsGetUnits.Mtrtest_avg_units = objCalc.Mtrtest_avg_units;
                if (objCalc.TwoMeterFlag == 1)
                {
                    double tmpiUnits = 0;
                    int statusFlag = 0;
                    for (var cntmeter = 0; cntmeter < objCalc.lstMeterDetails.Count; cntmeter++)
                    {
                        objclsGetUnits.FR = objCalc.lstMeterDetails[cntmeter].Kvahp;

                        objclsGetUnits.IR = objCalc.lstMeterDetails[cntmeter].dIRReadKVAh;
                        objclsGetUnits.MeterConstant = objCalc.lstMeterDetails[cntmeter].MeterConstant;
                        objclsGetUnits.sCurMnthMeterStatus = objCalc.lstMeterDetails[cntmeter].CurMeterStatus;

                        double tmpMtrunits = GetUnits.CalculateUnits(objclsGetUnits);
                        if (statusFlag == 1 && (objclsGetUnits.sCurMnthMeterStatus == "7" || objclsGetUnits.sCurMnthMeterStatus == "2"))
                        {
                            tmpMtrunits = 0;
                        }
                        else if (objclsGetUnits.sCurMnthMeterStatus == "7" || objclsGetUnits.sCurMnthMeterStatus == "2")
                        {
                            tmpMtrunits = Convert.ToDouble((tmpMtrunits * objCalc.BM_Month).ToString("0##.##"));
                            statusFlag = 1;
                        }
                        objCalc.lstMeterDetails[cntmeter].dConsideredConsumption = tmpMtrunits;
                        tmpiUnits = tmpiUnits + tmpMtrunits;
                        objCalc.IR = objclsGetUnits.IR;
                        objCalc.FR = objclsGetUnits.FR;

                    }
                    objCalc.iUnits = tmpiUnits;
                }
                else
                {
                    if (objCalc.sCurMnthMeterStatus == "3" && (objCalc.TariffCategory == "HT" || objCalc.TariffCode == 941) && objCalc.Kvahp == 0 && objCalc.dPresentReading > 0)
                    {
                        objclsGetUnits.additionalUnit = objCalc.Additional_units_kw;
                    }
                    objCalc.iUnits = GetUnits.CalculateUnits(objclsGetUnits);
                }

                clsGetFAC objclsGetFAC = new clsGetFAC();
                objclsGetFAC.sReadingDate = objCalc.sReadingDate;
                objclsGetFAC.Daydiff = objCalc.Daydiff;
                objclsGetFAC.BM = objCalc.BM;
                objclsGetFAC.TariffCode = objCalc.TariffCode;
                objclsGetFAC.Units = objCalc.iUnits;
                objclsGetFAC.sCurMnthMeterStatus = objCalc.sCurMnthMeterStatus;
                objclsGetFAC.AverageUnits = objCalc.AverageUnits;
                objclsGetFAC.MCUnits = objCalc.MCUnits;
                objclsGetFAC.MeterConstant = objCalc.MeterConstant;
                objclsGetFAC.NoofConn = objCalc.NoofConn;
                objclsGetFAC.prevreadingdate = objCalc.prevreadingdate;
                objclsGetFAC.AssessedUnits = objCalc.AssessedUnits;
                objclsGetFAC.dTODMorningBillConsp = objCalc.dTODMorningBillConsp;
                objclsGetFAC.dTODNormalBillConsp = objCalc.dTODNormalBillConsp;
                objclsGetFAC.dTODOnBillConsp = objCalc.dTODOnBillConsp;
                objclsGetFAC.dTODOffBillConsp = objCalc.dTODOffBillConsp;
                objclsGetFAC.dTotalWheeledEnergy = objCalc.dTotalWheeledEnergy;
                objclsGetFAC.dOpenAccessConsumed = objCalc.dOpenAccessConsumed;
                objclsGetFAC.WheeledUnits = objCalc.WheeledUnits;
                objclsGetFAC.dNetConsumptionSecondary = objCalc.dNetConsumptionSecondary;
                objclsGetFAC.dNetConsumption = objCalc.dNetConsumption;
                objclsGetFAC.dSubMeterConsumption = objCalc.dSubMeterConsumption;
                objclsGetFAC.dNetGeneration = objCalc.dNetGeneration;
                objclsGetFAC.dFACUnits = objCalc.dFACUnits;
                objclsGetFAC.ClientCode = objCalc.ClientCode;

                GetFAC objGetFAC = new GetFAC();
                objGetFAC.objclsGetFAC = objclsGetFAC;

                // Client 100 uses GetFAC and takes its Units as iUnits. Other clients use
                // GetFACMEPDCL for the charge and then set iUnits by meter status themselves.
                if (objCalc.ClientCode == 100)
                {
                    objGetFAC = objGetFAC.CaluclateFAC(objGetFAC);
                    objCalc.FAC = objGetFAC.objclsGetFAC.FAC;
                    objCalc.FACDetails = objGetFAC.objclsGetFAC.FACDetails;
                    objCalc.lstFACDetails = objGetFAC.lstFACDetails;
                    objCalc.iUnits = objGetFAC.objclsGetFAC.Units;
                }
                else
                {
                    GetFACMEPDCL objFACMEPDCL = new GetFACMEPDCL();
                    // The GetFACMEPDCL request object is not assigned here. It is used as the
                    // GetFACMEPDCL instance holds it and is filled field by field.
                    objFACMEPDCL.objclsGetFACMEPDCL.accountID = objCalc.shiddenAccountid;
                    objFACMEPDCL.objclsGetFACMEPDCL.TariffCode = objCalc.TariffCode;
                    objFACMEPDCL.objclsGetFACMEPDCL.sReadingDate = objCalc.sReadingDate;
                    objFACMEPDCL.objclsGetFACMEPDCL.sCurMnthMeterStatus = objCalc.sCurMnthMeterStatus;
                    objFACMEPDCL.objclsGetFACMEPDCL.prevreadingdate = objCalc.prevreadingdate;
                    objFACMEPDCL.objclsGetFACMEPDCL.NoofConn = objCalc.NoofConn;
                    objFACMEPDCL.objclsGetFACMEPDCL.BM = objCalc.BM;
                    objFACMEPDCL.objclsGetFACMEPDCL.Daydiff = objCalc.Daydiff;

                    objFACMEPDCL = objFACMEPDCL.CaluclateFAC(objFACMEPDCL);
                    objCalc.FAC = objFACMEPDCL.objclsGetFACMEPDCL.FAC;
                    objCalc.FACDetails = objFACMEPDCL.objclsGetFACMEPDCL.FACDetails;
                    objCalc.lstFACDetails = objFACMEPDCL.lstFACDetails;

                    // Statuses 2, 7, 35 and 37 bill the average units for BM months plus MCUnits.
                    // Example: average 120, BM 2 and MCUnits 15 give 255. Client 200 leaves the
                    // result unrounded; other clients round HT to two decimals and LT to whole
                    // units.
                    if (objCalc.sCurMnthMeterStatus.Equals("2") || objCalc.sCurMnthMeterStatus.Equals("7") || objCalc.sCurMnthMeterStatus.Equals("35") || objCalc.sCurMnthMeterStatus.Equals("37"))
                    {
                        if (objCalc.TariffCategory == "HT")
                        {
                            if (objCalc.ClientCode == 200)
                            {
                                objCalc.iUnits = (objclsGetFAC.AverageUnits * objCalc.BM) + objCalc.MCUnits;
                            }
                            else
                            {
                                objCalc.iUnits = Math.Round((objclsGetFAC.AverageUnits * objCalc.BM) + objCalc.MCUnits, 2);
                            }
                        }
                        else
                        {
                            if (objCalc.ClientCode == 200)
                            {
                                objCalc.iUnits = (objclsGetFAC.AverageUnits * objCalc.BM) + objCalc.MCUnits;
                            }
                            else
                            {
                                objCalc.iUnits = Math.Round((objclsGetFAC.AverageUnits * objCalc.BM) + objCalc.MCUnits);
                            }
                        }
                    }
                    else if (objCalc.sCurMnthMeterStatus.Equals("1") || objCalc.sCurMnthMeterStatus.Equals("15") || objCalc.sCurMnthMeterStatus.Equals("28") || objCalc.sCurMnthMeterStatus.Equals("34"))
                    {
                        if (objCalc.ClientCode == 200)
                        {
                            objCalc.iUnits = 0;
                        }
                        else
                        {
                            objCalc.iUnits = Math.Round(objCalc.AverageUnits * objCalc.BM);
                        }
                        objCalc.MCUnits = 0;
                    }
                    else
                    {
                        // Any other status adds MCUnits to the derived units. Tariffs 114, 332 and
                        // 642 use the object's figure; the rest use the one copied onto the
                        // energy-charge request.
                        if (objCalc.TariffCode == 114 || objCalc.TariffCode == 332 || objCalc.TariffCode == 642)
                        {
                            objCalc.iUnits = objCalc.iUnits + objCalc.MCUnits;
                        }
                        else
                        {
                            objCalc.iUnits = objCalc.iUnits + objclsGetEC.MCUnits;
                        }
                    }
                }

                // riUnits saves the billed units before the GJ section replaces iUnits, and the
                // units are put back afterwards. The duty step refreshes riUnits when it runs.
                double riUnits = objCalc.iUnits;
                // TOD accounts get their peak and off-peak charges here. For client 200 these
                // replace the energy charge and their rates are kept. Non-TOD accounts have
                // TODCharges set to zero.
                if (objCalc.TODFlag == 1)
                {
                    clsGetTOD objclsGetTOD = new clsGetTOD();
                    if (objCalc.ClientCode == 200)
                    {
                        objclsGetTOD.dTODNormalBillConsp = objCalc.dTODNormalBillConsp1;
                        objclsGetTOD.dTODOnBillConsp = objCalc.dTODOnBillConsp1;
                        objclsGetTOD.dTODOffBillConsp = objCalc.dTODOffBillConsp1;
                    }
                    else
                    {
                        objclsGetTOD.dTODMorningBillConsp = objCalc.dTODMorningBillConsp;
                        objclsGetTOD.dTODNormalBillConsp = objCalc.dTODNormalBillConsp;
                        objclsGetTOD.dTODOnBillConsp = objCalc.dTODOnBillConsp;
                        objclsGetTOD.dTODOffBillConsp = objCalc.dTODOffBillConsp;
                    }
                    objclsGetTOD.ClientCode = objCalc.ClientCode;
                    objclsGetTOD.TariffCode = objCalc.TariffCode;

                    GetTOD objGetTOD = new GetTOD();
                    objGetTOD.objclsGetTOD = objclsGetTOD;
                    objGetTOD = objGetTOD.CaluclateTOD(objGetTOD);

                    objCalc.TODCharges = objGetTOD.objclsGetTOD.TODCharges;
                    objCalc.TODMorningPeakAmount = objGetTOD.objclsGetTOD.TODMorningPeakAmount;
                    objCalc.TODONPeakAmount = objGetTOD.objclsGetTOD.TODONPeakAmount;
                    objCalc.TODOffPeakAmount = objGetTOD.objclsGetTOD.TODOffPeakAmount;
                    objCalc.TODNormalPeakAmount = objGetTOD.objclsGetTOD.TODNormalPeakAmount;

                    if (objCalc.ClientCode == 200)
                    {
                        objCalc.TODMorningPeakRate = objGetTOD.objclsGetTOD.TODMorningPeakRate;
                        objCalc.TODNormalPeakRate = objGetTOD.objclsGetTOD.TODNormalPeakRate;
                        objCalc.TODONPeakRate = objGetTOD.objclsGetTOD.TODONPeakRate;
                        objCalc.TODOffPeakRate = objGetTOD.objclsGetTOD.TODOffPeakRate;
                        objCalc.EC = objCalc.TODCharges;
                    }
                }
                else
                {
                    objCalc.TODCharges = 0;
                }
                #endregion CALCULATION FAC CHARGES

                #region CALCULATE-PF_PENALITY
                // The PF penalty uses RecordedPF and RecordedBMD as they stand after the status
                // reset or the two-meter summing. The BMD calculators run later.
                clsGetPFPenality objclsGetPFPenality = new clsGetPFPenality();
                objclsGetPFPenality.sTariff = objCalc.sTariff;
                objclsGetPFPenality.TrivectorMeter = objCalc.TrivectorMeter;
                objclsGetPFPenality.iUnits = objCalc.iUnits;
                objclsGetPFPenality.AveragePF = objCalc.AveragePF;
                objclsGetPFPenality.RecordedPF = objCalc.RecordedPF;
                objclsGetPFPenality.DateOfService = objCalc.DateOfService;
                objclsGetPFPenality.sReadingDate = objCalc.sReadingDate;
                objclsGetPFPenality.TariffCode = objCalc.TariffCode;
                objclsGetPFPenality.TariffCategory = objCalc.TariffCategory;
                objclsGetPFPenality.sCurMnthMeterStatus = objCalc.sCurMnthMeterStatus;
                objclsGetPFPenality.Loadkw = objCalc.Loadkw;
                objclsGetPFPenality.LoadHp = objCalc.LoadHp;
                objclsGetPFPenality.dContractKVALoad = objCalc.dContractKVALoad;
                objclsGetPFPenality.TODFlag = objCalc.TODFlag;
                objclsGetPFPenality.RecordedBMD = objCalc.RecordedBMD;

                GetPFPenality objGetPFPenality = new GetPFPenality();
                objGetPFPenality.objclsGetPFPenality = objclsGetPFPenality;

                // The penalty is the return value of CalcRecordedPF, not a field read back from
                // the request.
                objCalc.PFPenality = objGetPFPenality.CalcRecordedPF(objGetPFPenality);
                #endregion CALCULATE-PF_PENALITY

                #region TAX
                // Client 100 pays tax through GetTax, which also receives the two energy-tax
                // figures from the open-access and net-generation steps. Other clients pay
                // electricity duty only when TaxExcept is 0; otherwise Tax keeps its incoming
                // value.
                if (objCalc.ClientCode == 100)
                {
                    clsGetTax objclsGetTax = new clsGetTax();
                    objclsGetTax.BM = objCalc.BM;
                    objclsGetTax.TariffCode = objCalc.TariffCode;
                    objclsGetTax.EC = objCalc.EC;
                    objclsGetTax.Units = objCalc.iUnits;
                    objclsGetTax.TODFlag = objCalc.TODFlag;
                    objclsGetTax.TaxExcept = objCalc.TaxExcept;
                    objclsGetTax.TaxRate = objCalc.TaxRate;
                    objclsGetTax.ECTOD = objCalc.ECTOD;
                    objclsGetTax.EC_HIG_LOW = objCalc.EC_HIG_LOW;
                    objclsGetTax.TODONPeakAmount = objCalc.TODONPeakAmount;
                    objclsGetTax.TODOffPeakAmount = objCalc.TODOffPeakAmount;
                    objclsGetTax.dECTaxWheeledOAConsum = objCalc.dECTaxWheeledOAConsum;
                    objclsGetTax.dECTaxSRFTP = objCalc.dECTaxSRFTP;
                    objclsGetTax.dNetConsumptionSecondary = objCalc.dNetConsumptionSecondary;

                    GetTax objGetTax = new GetTax();
                    objGetTax.objclsGetTax = objclsGetTax;
                    objGetTax = objGetTax.CalcTax(objGetTax);

                    objCalc.Tax = objGetTax.objclsGetTax.Tax;
                    objCalc.TaxRate = objGetTax.objclsGetTax.TaxRate;
                    objCalc.ECTOD = objGetTax.objclsGetTax.ECTOD;
                }
                else if (objCalc.TaxExcept == 0)
                {
                    clsGetElectricityDuty objclsGetElectricityDuty = new clsGetElectricityDuty();
                    objclsGetElectricityDuty.sReadingDate = objCalc.sReadingDate;
                    objclsGetElectricityDuty.Daydiff = objCalc.Daydiff;
                    objclsGetElectricityDuty.BM = objCalc.BM;
                    objclsGetElectricityDuty.sCurMnthMeterStatus = objCalc.sCurMnthMeterStatus;
                    objclsGetElectricityDuty.AverageUnits = objCalc.AverageUnits;
                    objclsGetElectricityDuty.Units = objCalc.iUnits;
                    objclsGetElectricityDuty.GJ_Units = objCalc.iUnits;
                    objclsGetElectricityDuty.MeterConstant = objCalc.MeterConstant;
                    objclsGetElectricityDuty.MCUnits = objCalc.MCUnits;
                    objclsGetElectricityDuty.NoofConn = objCalc.NoofConn;
                    objclsGetElectricityDuty.AssessedUnits = objCalc.AssessedUnits;
                    objclsGetElectricityDuty.dOpenAccessConsumed = objCalc.dOpenAccessConsumed;
                    objclsGetElectricityDuty.TariffCode = objCalc.TariffCode;
                    objclsGetElectricityDuty.sTariff = objCalc.sTariff;
                    objclsGetElectricityDuty.dTODMorningBillConsp = objCalc.dTODMorningBillConsp;
                    objclsGetElectricityDuty.dTODNormalBillConsp = objCalc.dTODNormalBillConsp;
                    objclsGetElectricityDuty.dTODOnBillConsp = objCalc.dTODOnBillConsp;
                    objclsGetElectricityDuty.dTODOffBillConsp = objCalc.dTODOffBillConsp;
                    objclsGetElectricityDuty.dTotalWheeledEnergy = objCalc.dTotalWheeledEnergy;
                    objclsGetElectricityDuty.OpenAccessUnits = objCalc.OpenAccessUnits;
                    objclsGetElectricityDuty.dNetConsumptionSecondary = objCalc.dNetConsumptionSecondary;
                    objclsGetElectricityDuty.dNetConsumption = objCalc.dNetConsumption;
                    objclsGetElectricityDuty.dSubMeterConsumption = objCalc.dSubMeterConsumption;
                    objclsGetElectricityDuty.dNetGeneration = objCalc.dNetGeneration;
                    objclsGetElectricityDuty.TariffCategory = objCalc.TariffCategory;
                    objclsGetElectricityDuty.ClientCode = objCalc.ClientCode;
                    objclsGetElectricityDuty.TaxExcept = objCalc.TaxExcept;
                    objclsGetElectricityDuty.Mtr_Connected = objCalc.Mtr_Connected;
                    objclsGetElectricityDuty.LoadFactor = objCalc.LoadFactor;
                    objclsGetElectricityDuty.FeederType = objCalc.FeederType;
                    objclsGetElectricityDuty.AccountId = objCalc.shiddenAccountid;
                    objclsGetElectricityDuty.PreveiousReadingDate = objCalc.prevreadingdate;
                    // Total lamp wattage is watts × lamp count summed over the lamp entries.
                    // Example: 10 × 40 W and 4 × 60 W give 640 W. In this method the list is
                    // filled only by the tariff 642 fixed-charge path.
                    for (int i = 0; i < objCalc.lstLampTypeDetails.Count; i++)
                    {
                        objclsGetElectricityDuty.LampWatt = objclsGetElectricityDuty.LampWatt + (objCalc.lstLampTypeDetails[i].sLampWatt * objCalc.lstLampTypeDetails[i].sNoOfLamps);
                    }
                    objclsGetElectricityDuty.LTHT_Flag = objCalc.LTHT_Flag;

                    GetElectricityDuty objGetElectricityDuty = new GetElectricityDuty();
                    objGetElectricityDuty.objclsGetED = objclsGetElectricityDuty;
                    objGetElectricityDuty = objGetElectricityDuty.CalculateElectricityDuty(objGetElectricityDuty);

                    objCalc.ElectricityDuty = objGetElectricityDuty.objclsGetED.ElectricityDuty;
                    objCalc.lstEDSlabDetails = new List<clsGetElectricityDuty>(objGetElectricityDuty.lstEDSlabDetails.Cast<clsGetElectricityDuty>());
                    objCalc.lstEDSlabDetailsTemp = new List<clsGetElectricityDuty>(objGetElectricityDuty.lstEDSlabDetailsTemp.Cast<clsGetElectricityDuty>());
                    objCalc.Tax = objCalc.ElectricityDuty;
                    // Duty replaces Tax, and its FinalUnits replace both iUnits and riUnits.
                    // Tariff 642 also takes the average units it returns, and a positive EDLoad
                    // replaces Load.
                    objCalc.iUnits = objGetElectricityDuty.objclsGetED.FinalUnits;
                    if (objCalc.TariffCode == 642)
                    {
                        objCalc.AverageUnits = objGetElectricityDuty.objclsGetED.AverageUnits;
                    }
                    if (objGetElectricityDuty.objclsGetED.EDLoad > 0)
                    {
                        objCalc.Load = objGetElectricityDuty.objclsGetED.EDLoad;
                    }
                    riUnits = objCalc.iUnits;
                }
                #endregion TAX

                #region CALCULATE BMD CHARGES
                // Only client 100 has BMD charges: HT goes through GetBmdHT with the excess demand
                // from the contract comparison, and other categories go through GetBmd. Both write
                // RecordedBMD back, but it is reset to bmdbm after the net amount.
                if (objCalc.TariffCategory == "HT" && objCalc.ClientCode == 100)
                {
                    clsGetBmdHT objclsGetBmdHT = new clsGetBmdHT();
                    objclsGetBmdHT.BM = objCalc.BM;
                    objclsGetBmdHT.TariffCode = objCalc.TariffCode;
                    objclsGetBmdHT.RecordedBMD = objCalc.RecordedBMD;
                    objclsGetBmdHT.dContractMDKVA = objCalc.dContractMDKVA;
                    objclsGetBmdHT.ClientCode = objCalc.ClientCode;


                    GetBmdHT objGetBmdHT = new GetBmdHT();
                    objGetBmdHT.objclsGetBmdHT = objclsGetBmdHT;
                    objGetBmdHT = objGetBmdHT.CalcBmdHT(objGetBmdHT);

                    objCalc.BMDPenality = objGetBmdHT.objclsGetBmdHT.BMDPenality;
                    objCalc.RecordedBMD = objGetBmdHT.objclsGetBmdHT.RecordedBMD;

                }
                else if ((objCalc.ClientCode == 100))
                {
                    clsGetBmd objclsGetBmd = new clsGetBmd();
                    objclsGetBmd.BM = objCalc.BM;
                    objclsGetBmd.TariffCode = objCalc.TariffCode;
                    objclsGetBmd.LoadHp = objCalc.LoadHp;
                    objclsGetBmd.Loadkw = objCalc.Loadkw;
                    objclsGetBmd.connected_load = objCalc.connected_load;
                    objclsGetBmd.Load = objCalc.Load;
                    objclsGetBmd.MeterConstant = objCalc.MeterConstant;
                    objclsGetBmd.RecordedBMD = objCalc.RecordedBMD;
                    objclsGetBmd.bi_dbtflg = objCalc.bi_dbtflg;
                    objclsGetBmd.TrivectorMeter = objCalc.TrivectorMeter;
                    objclsGetBmd.iUnits = objCalc.iUnits;
                    objclsGetBmd.LoadinHP = objCalc.LoadinHP;
                    objclsGetBmd.BMDPenality = objCalc.BMDPenality;
                    objclsGetBmd.ClientCode = objCalc.ClientCode;


                    GetBmd objGetBmd = new GetBmd();
                    objGetBmd.objclsGetBmd = objclsGetBmd;
                    if (objCalc.ClientCode == 100)
                    {
                        objGetBmd = objGetBmd.CalcBmd(objGetBmd);
                        objCalc.LoadinHP = objGetBmd.objclsGetBmd.LoadinHP;
                        objCalc.BMDPenality = objGetBmd.objclsGetBmd.BMDPenality;
                        objCalc.RecordedBMD = objGetBmd.objclsGetBmd.RecordedBMD;

                    }
                }
                #endregion CALCULATE BMD CHARGES

                #region CALCULATE_REBATE
                // One rebate request is built, and one GetRebate variable is reassigned after each
                // call. Each later call therefore works on the object the previous one returned.
                clsGetRebate objclsGetRebate = new clsGetRebate();
                objclsGetRebate.BM = objCalc.BM;
                objclsGetRebate.EC = objCalc.EC;
                objclsGetRebate.FC = objCalc.FC;
                objclsGetRebate.Rebate = objCalc.Rebate;
                objclsGetRebate.Units = objCalc.iUnits;
                objclsGetRebate.prevreadingdate = objCalc.prevreadingdate;
                objclsGetRebate.sReadingDate = objCalc.sReadingDate;
                objclsGetRebate.TariffCode = objCalc.TariffCode;
                objclsGetRebate.RebateCode = objCalc.RebateCode;
                objclsGetRebate.RebateStartDate = objCalc.RebateStartDate;
                objclsGetRebate.RebateEndDate = objCalc.RebateEndDate;
                objclsGetRebate.NoofConn = objCalc.NoofConn;


                GetRebate objGetRebate = new GetRebate();
                objGetRebate.objclsGetRebate = objclsGetRebate;

                if (objCalc.TariffCategory == "HT")
                {
                    // HT accounts get only this rebate, with the voltage class passed as the
                    // rebate id.
                    objGetRebate = objGetRebate.CalcRebate(objCalc.iVoltageClass, objGetRebate);
                    objCalc.AdjforPrint = objGetRebate.objclsGetRebate.AdjforPrint;
                    objCalc.Rebate = objGetRebate.objclsGetRebate.Rebate;
                    objCalc.RebateforPrint = objGetRebate.objclsGetRebate.RebateforPrint;
                    objCalc.VoltageRebate = objGetRebate.objclsGetRebate.Rebate;
                    objCalc.sRebateName = objGetRebate.objclsGetRebate.sRebateName;
                    objCalc.Single_Rebate = objGetRebate.objclsGetRebate.Single_Rebate;
                }
                else
                {
                    // LT rebate flags are tested in a fixed order, each against its own code:
                    // solar 3, power loom 1, charitable 2, handicap 4, IP set 5, free light 6 and
                    // MSME 12. That code is passed as the rebate id. When several match, shared
                    // fields such as Rebate, AdjforPrint and RebateDetails end with the last
                    // match, while each type-specific field keeps its own amount.
                    if (objCalc.iSolarRebate == 3)
                    {
                        objCalc.sRebateName = "Solar";
                        objGetRebate = objGetRebate.CalcRebate(objCalc.iSolarRebate, objGetRebate);
                        objCalc.AdjforPrint = objGetRebate.objclsGetRebate.AdjforPrint;
                        objCalc.Rebate = objGetRebate.objclsGetRebate.Rebate;
                        objCalc.RebateforPrint = objGetRebate.objclsGetRebate.RebateforPrint;
                        objCalc.SolarRebate = objGetRebate.objclsGetRebate.Rebate;
                        objCalc.RebateDetails = "Total Solar Rebate = -" + objGetRebate.objclsGetRebate.RebateDetails;
                        objCalc.Single_Rebate = objGetRebate.objclsGetRebate.Single_Rebate;
                    }
                    if (objCalc.iPLOOMRebate == 1)
                    {
                        objCalc.sRebateName = "PowerLoom";
                        objGetRebate = objGetRebate.CalcRebate(objCalc.iPLOOMRebate, objGetRebate);
                        objCalc.AdjforPrint = objGetRebate.objclsGetRebate.AdjforPrint;
                        objCalc.Rebate = objGetRebate.objclsGetRebate.Rebate;
                        objCalc.RebateforPrint = objGetRebate.objclsGetRebate.RebateforPrint;
                        objCalc.PloomRebate = objGetRebate.objclsGetRebate.Rebate;
                        objCalc.GOKforPrint = objGetRebate.objclsGetRebate.GOKforPrint;
                        objCalc.RebateDetails = "Total PowerLoom Rebate = -" + objGetRebate.objclsGetRebate.RebateDetails;
                        objCalc.Single_Rebate = objGetRebate.objclsGetRebate.Single_Rebate;
                    }
                    if (objCalc.iCharitableRebate == 2)
                    {
                        objCalc.sRebateName = "Charitable";
                        objGetRebate = objGetRebate.CalcRebate(objCalc.iCharitableRebate, objGetRebate);
                        objCalc.AdjforPrint = objGetRebate.objclsGetRebate.AdjforPrint;
                        objCalc.Rebate = objGetRebate.objclsGetRebate.Rebate;
                        objCalc.RebateforPrint = objGetRebate.objclsGetRebate.RebateforPrint;
                        objCalc.CharitableRebate = objGetRebate.objclsGetRebate.Rebate;
                        objCalc.RebateRate = objGetRebate.objclsGetRebate.dRebateRate;
                        objCalc.RebateDetails = "Total Charitable Rebate = -" + objGetRebate.objclsGetRebate.RebateDetails;
                        objCalc.Single_Rebate = objGetRebate.objclsGetRebate.Single_Rebate;
                    }
                    if (objCalc.iHandicapRebate == 4)
                    {
                        objCalc.sRebateName = "Handi Cap";
                        objGetRebate = objGetRebate.CalcRebate(objCalc.iHandicapRebate, objGetRebate);
                        objCalc.AdjforPrint = objGetRebate.objclsGetRebate.AdjforPrint;
                        objCalc.Rebate = objGetRebate.objclsGetRebate.Rebate;
                        objCalc.RebateforPrint = objGetRebate.objclsGetRebate.RebateforPrint;
                        objCalc.HandicapRebate = objGetRebate.objclsGetRebate.Rebate;
                        objCalc.RebateDetails = "Total Handi Cap Rebate = -" + objGetRebate.objclsGetRebate.RebateDetails;
                        objCalc.Single_Rebate = objGetRebate.objclsGetRebate.Single_Rebate;
                    }
                    if (objCalc.iIPSetRebate == 5)
                    {
                        objCalc.sRebateName = "Ip Set";
                        objGetRebate = objGetRebate.CalcRebate(objCalc.iIPSetRebate, objGetRebate);
                        objCalc.AdjforPrint = objGetRebate.objclsGetRebate.AdjforPrint;
                        objCalc.Rebate = objGetRebate.objclsGetRebate.Rebate;
                        objCalc.RebateforPrint = objGetRebate.objclsGetRebate.RebateforPrint;
                        objCalc.IpSetRebate = objGetRebate.objclsGetRebate.Rebate;
                        objCalc.RebateDetails = "Total Ip Set Rebate = -" + objGetRebate.objclsGetRebate.RebateDetails;
                        objCalc.Single_Rebate = objGetRebate.objclsGetRebate.Single_Rebate;
                    }
                    if (objCalc.iFreelightRebate == 6)
                    {
                        objCalc.sRebateName = "Free Light";
                        objGetRebate = objGetRebate.CalcRebate(objCalc.iFreelightRebate, objGetRebate);
                        objCalc.AdjforPrint = objGetRebate.objclsGetRebate.AdjforPrint;
                        objCalc.Rebate = objGetRebate.objclsGetRebate.Rebate;
                        objCalc.RebateforPrint = objGetRebate.objclsGetRebate.RebateforPrint;
                        objCalc.FreeLightRebate = objGetRebate.objclsGetRebate.Rebate;
                        objCalc.RebateDetails = "Total Free Light Rebate = -" + objGetRebate.objclsGetRebate.RebateDetails;
                        objCalc.Single_Rebate = objGetRebate.objclsGetRebate.Single_Rebate;
                    }
                    if (objCalc.iMSMERebate == 12)
                    {
                        objCalc.sRebateName = "MSME";
                        objGetRebate = objGetRebate.CalcRebate(objCalc.iMSMERebate, objGetRebate);
                        objCalc.AdjforPrint = objGetRebate.objclsGetRebate.AdjforPrint;
                        objCalc.Rebate = objGetRebate.objclsGetRebate.Rebate;
                        objCalc.RebateforPrint = objGetRebate.objclsGetRebate.RebateforPrint;
                        objCalc.MSMERebate = objGetRebate.objclsGetRebate.Rebate;
                        objCalc.RebateDetails = "Total MSME Rebate = -" + objGetRebate.objclsGetRebate.RebateDetails;
                        objCalc.Single_Rebate = objGetRebate.objclsGetRebate.Single_Rebate;
                    }
                    // A general rebate id runs last and takes its name from the calculator. It
                    // overwrites the shared rebate fields set by any flag above.
                    if (objCalc.iRebateId > 0)
                    {
                        objGetRebate = objGetRebate.CalcRebate(objCalc.iRebateId, objGetRebate);
                        objCalc.AdjforPrint = objGetRebate.objclsGetRebate.AdjforPrint;
                        objCalc.Rebate = objGetRebate.objclsGetRebate.Rebate;
                        objCalc.RebateforPrint = objGetRebate.objclsGetRebate.RebateforPrint;
                        objCalc.sRebateName = objGetRebate.objclsGetRebate.sRebateName;
                        objCalc.GOKforPrint = objGetRebate.objclsGetRebate.GOKforPrint;
                        objCalc.RebateDetails = "Total " + objCalc.sRebateName + " = -" + objGetRebate.objclsGetRebate.RebateDetails;
                        objCalc.Single_Rebate = objGetRebate.objclsGetRebate.Single_Rebate;
                    }
                }
                #endregion CALCULATE_REBATE

                #region CALCULATE_RURAL_REBATE
                // The rural rebate is calculated for each account that reaches this point, from
                // tariff, months, units, both reading dates and connection count.
                clsGetRuralRebate objclsGetRuralRebate = new clsGetRuralRebate();
                objclsGetRuralRebate.TraiffCode = objCalc.TariffCode;
                objclsGetRuralRebate.BM = objCalc.BM;
                objclsGetRuralRebate.Units = objCalc.iUnits;
                objclsGetRuralRebate.PreviousReading = objCalc.prevreadingdate;
                objclsGetRuralRebate.PresentReading = objCalc.sReadingDate;
                objclsGetRuralRebate.NoOfConnections = objCalc.NoofConn;

                GetRuralRebate objGetRuralRebate = new GetRuralRebate();

                objGetRuralRebate.clsGetRuralRbt = objclsGetRuralRebate;
                objGetRuralRebate = objGetRuralRebate.CalculateRuralRebate(objGetRuralRebate);
                objCalc.RuralRebate = objGetRuralRebate.clsGetRuralRbt.RuralRebate;
                objCalc.sRuralRebateName = objGetRuralRebate.clsGetRuralRbt.sRuralRebateName;
                objCalc.RuralRebateRate = objGetRuralRebate.clsGetRuralRbt.RebateRate;
                objCalc.RuralRebateDetails = objGetRuralRebate.clsGetRuralRbt.RuralRebateDetails;
                objCalc.Single_Con_RuralRebate = objGetRuralRebate.clsGetRuralRbt.Single_Con_RuralRebate;

                #endregion CALCULATE_RURAL_REBATE

                #region DL_ADJUSTMENT
                // The DL adjustment goes through its calculator with the meter status and both
                // adjustment amounts; only DLAdjustment is taken back.
                clsGetDLAdjustments objclsGetDLAdjustments = new clsGetDLAdjustments();
                objclsGetDLAdjustments.sCurMnthMeterStatus = objCalc.sCurMnthMeterStatus;
                objclsGetDLAdjustments.DLAmount = objCalc.DLAdjustment;
                objclsGetDLAdjustments.OriginalDLAdjustment = objCalc.OriginalDLAdjustment;

                GetDLAdjustments objGetDLAdjustments = new GetDLAdjustments();
                objGetDLAdjustments.objclsGetDLAdj = objclsGetDLAdjustments;
                objGetDLAdjustments = objGetDLAdjustments.CalcDLAdjustment(objGetDLAdjustments);
                objCalc.DLAdjustment = objGetDLAdjustments.objclsGetDLAdj.DLAdjustment;
                #endregion DL_ADJUSTMENT

                #region PAYABLE TO CONSUMER
                // Accounts with isSolarRoffTopAvail 1 get the amount payable to them for net
                // generation. The returned SRFTP rate replaces the stored one.
                if (objCalc.isSolarRoffTopAvail == 1)
                {
                    clsGetPayabletoConsumer objGetPayabletoConsumer = new clsGetPayabletoConsumer();
                    objGetPayabletoConsumer.shiddenAccountid = objCalc.shiddenAccountid;
                    objGetPayabletoConsumer.sReadingDate = objCalc.sReadingDate;
                    objGetPayabletoConsumer.dNetConsumption = objCalc.dNetConsumption;
                    objGetPayabletoConsumer.dNetGeneration = objCalc.dNetGeneration;
                    objGetPayabletoConsumer.dSRFTPRate = objCalc.dSRFTPRate;

                    GetPayabletoConsumer objgetPTC = new GetPayabletoConsumer();
                    objgetPTC.objclsGetPayabletoConsumer = objGetPayabletoConsumer;
                    objgetPTC = objgetPTC.PayabletoConsumer(objgetPTC);

                    objCalc.dPayableforConsumer = objgetPTC.objclsGetPayabletoConsumer.dPayableforConsumer;
                    objCalc.dSRFTPRate = objgetPTC.objclsGetPayabletoConsumer.dSRFTPRate;
                }
                #endregion PAYABLE TO CONSUMER

                #region CT PT
                // Client 200 adds a CT/PT amount computed from the reading days, CT_PT_ID and BM.
                // It enters ConsumptionCharges directly in the net-amount section.
                if (objCalc.ClientCode == 200)
                {

                    clsGetCTPT objclsGetCTPT = new clsGetCTPT();
                    objclsGetCTPT.ReadingDay = objCalc.sReadingDate;
                    objclsGetCTPT.CT_PT_ID = objCalc.CT_PT_ID;
                    objclsGetCTPT.PreviousReadingDay = objCalc.prevreadingdate;
                    objclsGetCTPT.BM = objCalc.BM;

                    GetCTPT objGetCTPT = new GetCTPT();
                    objGetCTPT.objclsGetCTPT = objclsGetCTPT;
                    objGetCTPT = objGetCTPT.GetCTPTAmount(objGetCTPT);

                    objCalc.CT_PT_Amount = objGetCTPT.objclsGetCTPT.CT_PT_Amount;

                }
                #endregion CT PT

                #region TMC
                // Client 200 adds TMC charges from supply voltage, contract demand, DTC capacity
                // and load. BM passes through Convert.ToDecimal for this request.
                if (objCalc.ClientCode == 200)
                {

                    clsGetTMC objclsGetTMC = new clsGetTMC();
                    objclsGetTMC.ReadingDay = objCalc.sReadingDate;
                    objclsGetTMC.PreviousReadingDay = objCalc.prevreadingdate;
                    objclsGetTMC.SupplyVoltageId = objCalc.SupplyVoltageId;
                    objclsGetTMC.ContractDemandKVA = objCalc.dContractDemandKVA;
                    objclsGetTMC.Type = objCalc.TMC_Type;
                    objclsGetTMC.BM = Convert.ToDecimal(objCalc.BM);
                    objclsGetTMC.DTC_Capacity = objCalc.DTC_Capacity;
                    objclsGetTMC.LoadKW = objCalc.Loadkw;
                    objclsGetTMC.TariffCode = objCalc.TariffCode;
                    objclsGetTMC.TariffCategory = objCalc.TariffCategory;

                    GetTMC objGetTMC = new GetTMC();
                    objGetTMC.objclsGetTMC = objclsGetTMC;
                    objGetTMC = objGetTMC.GetTMCAmount(objGetTMC);

                    objCalc.TMCCharges = objGetTMC.objclsGetTMC.TMCCharges;

                }
                #endregion TMC

                #region GJ-CALCULATION

                // Eligible accounts re-derive iUnits from the readings before the monthly average
                // is taken. Ineligible accounts keep the current iUnits, and the eligibility test
                // below then fails for them.
                clsGetUnits objectgetunits = new clsGetUnits();
                objectgetunits.sCurMnthMeterStatus = objCalc.sCurMnthMeterStatus;
                objectgetunits.AverageUnits = objCalc.AverageUnits;
                objectgetunits.FR = objCalc.FR;
                objectgetunits.IR = objCalc.IR;
                objectgetunits.Load = objCalc.Load;
                objectgetunits.LoadFactor = objCalc.LoadFactor;
                objectgetunits.ClientCode = objCalc.ClientCode;
                objectgetunits.TariffCode = objCalc.TariffCode;
                objectgetunits.KW_KVAH_FLAG = objCalc.KW_KVAH_FLAG;
                objectgetunits.Mtr_Connected = objCalc.Mtr_Connected;
                objectgetunits.TariffCategory = objCalc.TariffCategory;
                objectgetunits.Mtr_Connected = objCalc.Mtr_Connected;
                objectgetunits.TariffCategory = objCalc.TariffCategory;
                objectgetunits.FeederType = objCalc.FeederType;
                objectgetunits.Mtrtest_units = objCalc.Mtrtest_units;
                objectgetunits.Mtrtest_avg_units = objCalc.Mtrtest_avg_units;
                if (objCalc.GJ_is_eligible == 1)
                {
                    if (objCalc.sCurMnthMeterStatus == "3" && (objCalc.TariffCategory == "HT" || objCalc.TariffCode == 941) && objCalc.Kvahp == 0 && objCalc.dPresentReading > 0)
                    {
                        objectgetunits.additionalUnit = objCalc.Additional_units_kw;
                    }
                    objCalc.iUnits = GetUnits.CalculateUnits(objectgetunits);
                }

                // divideunits is the monthly unit average, divided by BM in each case. For
                // statuses 2, 7, 35 and 37 it is the average plus MCUnits; for 1, 15 and 34 it is
                // the average alone; otherwise it is units × meter constant plus MCUnits. Example:
                // 300 units, constant 1, no MCUnits and BM 2 give 150. With BM 0, double division
                // gives infinity or NaN instead of throwing, which for a positive total fails the
                // ceiling test below.
                double divideunits = 0;
                if (objCalc.sCurMnthMeterStatus.Equals("2") || objCalc.sCurMnthMeterStatus.Equals("7") || objCalc.sCurMnthMeterStatus.Equals("35") || objCalc.sCurMnthMeterStatus.Equals("37"))
                {
                    divideunits = objCalc.AverageUnits + objCalc.MCUnits;
                }
                else if (objCalc.sCurMnthMeterStatus.Equals("1") || objCalc.sCurMnthMeterStatus.Equals("15") || objCalc.sCurMnthMeterStatus.Equals("34"))
                {
                    divideunits = objCalc.AverageUnits;
                }
                else
                {
                    divideunits = (objCalc.iUnits * objCalc.MeterConstant) + objCalc.MCUnits;
                }
                divideunits = divideunits / objCalc.BM;

                // Client 100 takes the ceiling from the GJUNITS setting, with a fallback of 200.
                // Other clients use GruhaJyothiUnits as received.
                if (objCalc.ClientCode == 100)
                {
                    objCalc.GruhaJyothiUnits = gjUnits;
                }
                // The subsidy applies when the monthly average is within the ceiling, the account
                // is eligible, and either the average is positive or sTariff contains "LT2" or
                // "LT1". Example: 150 against 200 qualifies.
                if (divideunits <= objCalc.GruhaJyothiUnits && (objCalc.GJ_is_eligible == 1) && (divideunits > 0 || objCalc.sTariff.Contains("LT2") || objCalc.sTariff.Contains("LT1")))
                {
                    // GJ_BM and Daydiff follow the same status rule as the main bill, using the GJ
                    // month fields. Daydiff on the object is overwritten here and again before the
                    // GJ fixed charge.
                    if (objCalc.sCurMnthMeterStatus == "3" || objCalc.sCurMnthMeterStatus == "5" || objCalc.sCurMnthMeterStatus == "36" || objCalc.sCurMnthMeterStatus == "37")
                    {
                        objCalc.GJ_BM = objCalc.GJ_BM_Month + objCalc.GJ_DL_Month;

                        noOfDays = Convert.ToInt32(Convert.ToDateTime(objCalc.sReadingDate).ToString("dd"));
                        txPerdate = Convert.ToInt32(Convert.ToDateTime(objCalc.ActualReadingDate).ToString("dd"));
                        if (noOfDays == txPerdate)
                        {
                            objCalc.Daydiff = 1;
                        }
                        else
                        {
                            objCalc.Daydiff = 0;
                        }
                    }
                    else
                    {
                        objCalc.GJ_BM = objCalc.GJ_BM_Month;

                        noOfDays = Convert.ToInt32(Convert.ToDateTime(objCalc.sReadingDate).ToString("dd"));
                        txPerdate = Convert.ToInt32(Convert.ToDateTime(objCalc.prevreadingdate).ToString("dd"));
                        if (noOfDays == txPerdate)
                        {
                            objCalc.Daydiff = 1;
                        }
                        else
                        {
                            objCalc.Daydiff = 0;
                        }
                    }

                    // Subsidised units are capped at the entitlement per month. Example:
                    // entitlement 120, average 150, GJ_BM 2 and 300 units at constant 1 give 240
                    // subsidised and 60 chargeable units. An average of 100 gives 200 subsidised
                    // and 0 chargeable.
                    if (divideunits >= objCalc.GJ_Entitlement_units)
                    {
                        objCalc.GJ_SUBSIDY_UNITS = objCalc.GJ_Entitlement_units * objCalc.GJ_BM;
                        objCalc.CHARGABLE_UNITS = objCalc.iUnits * objCalc.MeterConstant + objCalc.MCUnits - objCalc.GJ_SUBSIDY_UNITS;
                    }
                    else
                    {
                        objCalc.GJ_SUBSIDY_UNITS = divideunits * objCalc.GJ_BM;
                        objCalc.CHARGABLE_UNITS = 0;
                    }


                    #region EC
                    // The energy charge is priced on the subsidised units only, giving GJ_EC, the
                    // energy part of the subsidy. The main bill's temporary slab list is passed in
                    // alongside.
                    objclsGetEC = new clsGetEC();
                    objclsGetEC.sReadingDate = objCalc.sReadingDate;
                    objclsGetEC.Daydiff = objCalc.Daydiff;
                    objclsGetEC.BM = objCalc.GJ_BM;
                    objclsGetEC.sCurMnthMeterStatus = objCalc.sCurMnthMeterStatus;
                    objclsGetEC.AverageUnits = objCalc.AverageUnits;
                    objclsGetEC.Units = objCalc.GJ_SUBSIDY_UNITS;
                    if (objCalc.sCurMnthMeterStatus.Equals("1") || objCalc.sCurMnthMeterStatus.Equals("15") || objCalc.sCurMnthMeterStatus.Equals("34"))
                    {
                        objclsGetEC.GJ_Units = objCalc.AverageUnits;
                    }
                    else
                    {
                        // GJ_Units for metered statuses is units per month × meter constant +
                        // MCUnits. Example: 300 / 2 × 1 + 0 = 150.
                        objclsGetEC.GJ_Units = (objCalc.iUnits / objCalc.BM) * objCalc.MeterConstant + objCalc.MCUnits;
                    }
                    objclsGetEC.MeterConstant = objCalc.MeterConstant;
                    objclsGetEC.MCUnits = objCalc.MCUnits;
                    objclsGetEC.NoofConn = objCalc.NoofConn;
                    objclsGetEC.TariffCode = objCalc.TariffCode;
                    objclsGetEC.sTariff = objCalc.sTariff;
                    objclsGetEC.lstGJ_ECSlabDetailsTemp = objCalc.lstECSlabDetailsTemp;
                    objclsGetEC.dNetConsumption = objCalc.dNetConsumption;
                    objclsGetEC.dNetGeneration = objCalc.dNetGeneration;
                    objclsGetEC.GJ_is_eligible = objCalc.GJ_is_eligible;
                    objclsGetEC.TariffCategory = objCalc.TariffCategory;
                    objclsGetEC.ClientCode = objCalc.ClientCode;
                    objclsGetEC.Mtr_Connected = objCalc.Mtr_Connected;
                    objclsGetEC.LTHT_Flag = objCalc.LTHT_Flag;
                    objclsGetEC.Is_permanent_flag = objCalc.Is_permanent_flag;
                    objecEC = new GetEC();
                    objecEC.objclsGetEC = objclsGetEC;
                    objecEC = objecEC.CalculateEC(objecEC);
                    // iUnits is replaced by the calculator's units here and again by FAC below.
                    // riUnits puts the billed units back after this section.
                    objCalc.iUnits = objecEC.objclsGetEC.Units;
                    objCalc.GJ_EC = objecEC.objclsGetEC.EC;
                    objCalc.lstECSlabDetailsGJ = new List<clsGetEC>(objecEC.lstECSlabDetails.Cast<clsGetEC>());
                    objCalc.lstECSlabDetailsTempGJ = new List<clsGetEC>(objecEC.lstECSlabDetailsTemp.Cast<clsGetEC>());
                    objCalc.GJBulksupplyDetails = objecEC.objclsGetEC.BulksupplyDetails;
                    objCalc.LastECRate = objecEC.objclsGetEC.LastECRate;
                    #endregion EC

                    #region FC
                    // The GJ fixed charge follows the same tariff 110 months rule as the main
                    // fixed charge. GJ_BM is reset to the status rule once it is done.
                    if (objCalc.TariffCode == 110)
                    {
                        objCalc.GJ_BM = objCalc.GJ_BM_Month + objCalc.GJ_DL_Month;

                        noOfDays = Convert.ToInt32(Convert.ToDateTime(objCalc.sReadingDate).ToString("dd"));
                        txPerdate = Convert.ToInt32(Convert.ToDateTime(objCalc.ActualReadingDate).ToString("dd"));
                        if (noOfDays == txPerdate)
                        {
                            objCalc.Daydiff = 1;
                        }
                        else
                        {
                            objCalc.Daydiff = 0;
                        }
                    }
                    else
                    {
                        objCalc.GJ_BM = objCalc.GJ_BM_Month;

                        noOfDays = Convert.ToInt32(Convert.ToDateTime(objCalc.sReadingDate).ToString("dd"));
                        txPerdate = Convert.ToInt32(Convert.ToDateTime(objCalc.prevreadingdate).ToString("dd"));
                        if (noOfDays == txPerdate)
                        {
                            objCalc.Daydiff = 1;
                        }
                        else
                        {
                            objCalc.Daydiff = 0;
                        }
                    }

                    clsGetFC objclsGetFC = new clsGetFC();
                    objclsGetFC.sReadingDate = objCalc.sReadingDate;
                    objclsGetFC.Daydiff = objCalc.Daydiff;
                    objclsGetFC.BM = objCalc.GJ_BM;
                    objclsGetFC.sTariff = objCalc.sTariff;
                    objclsGetFC.TariffCode = objCalc.TariffCode;
                    objclsGetFC.dContractKVALoad = objCalc.dContractKVALoad;
                    objclsGetFC.dBMDCalcRate = objCalc.dBMDCalcRate;
                    objclsGetFC.Units = objCalc.iUnits;
                    objclsGetFC.Load = objCalc.Load;
                    objclsGetFC.LoadinHP = objCalc.LoadinHP;
                    objclsGetFC.TODFlag = objCalc.TODFlag;
                    objclsGetFC.RecordedBMD = objCalc.RecordedBMD;
                    objclsGetFC.ActualLoadinHP = objCalc.ActualLoadinHP;
                    objclsGetFC.TariffCategory = objCalc.TariffCategory;
                    objclsGetFC.ClientCode = objCalc.ClientCode;
                    objclsGetFC.DTCFailureBM = objCalc.DTCFailureBM;
                    objclsGetFC.Diss_Reconn_BM = objCalc.Diss_Reconn_BM;
                    objclsGetFC.AccountId = objCalc.sAccountid;
                    objclsGetFC.PrevReadingDate = objCalc.prevreadingdate;
                    objclsGetFC.Is_permanent_flag = objCalc.Is_permanent_flag;
                    GetFC objGetFC = new GetFC();
                    objGetFC.objclsGetFC = objclsGetFC;
                    objGetFC = objGetFC.CaluclateFC(objGetFC);
                    objCalc.lstFCSlabDetailsGJ = new List<clsGetFC>(objGetFC.lstFCSlabDetails.Cast<clsGetFC>());
                    objCalc.lstFCSlabDetailsTempGJ = new List<clsGetFC>(objGetFC.lstFCSlabDetailsTemp.Cast<clsGetFC>());
                    objCalc.GJ_FC = objGetFC.objclsGetFC.FC;

                    if (objCalc.sCurMnthMeterStatus == "3" || objCalc.sCurMnthMeterStatus == "5" || objCalc.sCurMnthMeterStatus == "36" || objCalc.sCurMnthMeterStatus == "37")
                    {
                        objCalc.GJ_BM = objCalc.GJ_BM_Month + objCalc.GJ_DL_Month;
                    }
                    else
                    {
                        objCalc.GJ_BM = objCalc.GJ_BM_Month;
                    }

                    #endregion FC

                    #region FAC
                    // FAC for the subsidy uses GetFAC for every client, on the subsidised units
                    // and GJ_BM.
                    objclsGetFAC = new clsGetFAC();

                    objclsGetFAC.sReadingDate = objCalc.sReadingDate;
                    objclsGetFAC.Daydiff = objCalc.Daydiff;
                    objclsGetFAC.BM = objCalc.GJ_BM;
                    objclsGetFAC.TariffCode = objCalc.TariffCode;
                    objclsGetFAC.Units = objCalc.GJ_SUBSIDY_UNITS;
                    objclsGetFAC.sCurMnthMeterStatus = objCalc.sCurMnthMeterStatus;
                    objclsGetFAC.AverageUnits = objCalc.AverageUnits;
                    objclsGetFAC.MCUnits = objCalc.MCUnits;
                    objclsGetFAC.MeterConstant = objCalc.MeterConstant;
                    objclsGetFAC.NoofConn = objCalc.NoofConn;
                    objclsGetFAC.prevreadingdate = objCalc.prevreadingdate;
                    objclsGetFAC.dNetGeneration = objCalc.dNetGeneration;
                    objclsGetFAC.dFACUnits = objCalc.dFACUnits;
                    objclsGetFAC.GJ_is_eligible = objCalc.GJ_is_eligible;
                    objclsGetFAC.ClientCode = objCalc.ClientCode;

                    objGetFAC = new GetFAC();
                    objGetFAC.objclsGetFAC = objclsGetFAC;
                    objGetFAC = objGetFAC.CaluclateFAC(objGetFAC);

                    objCalc.GJ_FAC = objGetFAC.objclsGetFAC.FAC;
                    objCalc.iUnits = objGetFAC.objclsGetFAC.Units;
                    objCalc.lstFACDetailsGJ = objGetFAC.lstFACDetails;
                    objCalc.GJFACDetails = objGetFAC.objclsGetFAC.FACDetails;
                    #endregion FAC

                    #region TAX
                    // Tax on the subsidy's energy charge goes through GetTax for every client,
                    // whereas in the main bill only client 100 does.
                    clsGetTax objectClsGetTax = new clsGetTax();
                    objectClsGetTax.BM = objCalc.GJ_BM;
                    objectClsGetTax.TariffCode = objCalc.TariffCode;
                    objectClsGetTax.EC = objCalc.GJ_EC;
                    objectClsGetTax.Units = objCalc.GJ_SUBSIDY_UNITS;
                    objectClsGetTax.TODFlag = objCalc.TODFlag;
                    objectClsGetTax.TaxExcept = objCalc.TaxExcept;
                    objectClsGetTax.TaxRate = objCalc.TaxRate;

                    GetTax objGetTax1 = new GetTax();
                    objGetTax1.objclsGetTax = objectClsGetTax;
                    objGetTax1 = objGetTax1.CalcTax(objGetTax1);

                    objCalc.GJ_ECTax = objGetTax1.objclsGetTax.Tax;
                    #endregion TAX

                    #region Rural Rebate
                    clsGetRuralRebate objclsGetRuralRebate1 = new clsGetRuralRebate();
                    objclsGetRuralRebate1.TraiffCode = objCalc.TariffCode;
                    objclsGetRuralRebate1.BM = objCalc.GJ_BM;
                    objclsGetRuralRebate1.Units = objCalc.iUnits;
                    objclsGetRuralRebate1.PreviousReading = objCalc.prevreadingdate;
                    objclsGetRuralRebate1.PresentReading = objCalc.sReadingDate;
                    objclsGetRuralRebate1.NoOfConnections = objCalc.NoofConn;


                    GetRuralRebate objGetRuralRebate1 = new GetRuralRebate();
                    objGetRuralRebate1.clsGetRuralRbt = objclsGetRuralRebate1;
                    objGetRuralRebate1 = objGetRuralRebate.CalculateRuralRebate(objGetRuralRebate1);

                    // BM multiplies and divides out, so the rebate equals units × rate ×
                    // connections; it is then rounded to two decimals with midpoints away from
                    // zero. Example: 240 units at 0.25 on one connection give 60. With BM 0 and
                    // positive units, the expression yields NaN rather than an exception.
                    objCalc.GJ_RuralRebate = objGetRuralRebate1.clsGetRuralRbt.Units / objGetRuralRebate1.clsGetRuralRbt.BM * objGetRuralRebate1.clsGetRuralRbt.RebateRate * objGetRuralRebate1.clsGetRuralRbt.BM * objGetRuralRebate1.clsGetRuralRbt.NoOfConnections;
                    objCalc.GJ_RuralRebate = Math.Round(objCalc.GJ_RuralRebate * 100, 0, MidpointRounding.AwayFromZero) / 100;
                    objCalc.GJ_sRuralRebateName = objGetRuralRebate1.clsGetRuralRbt.sRuralRebateName;
                    objCalc.GJ_RuralRebateRate = objGetRuralRebate1.clsGetRuralRbt.RebateRate;
                    objCalc.GJRuralRebateDetails = objGetRuralRebate1.clsGetRuralRbt.RuralRebateDetails;
                    objCalc.GJ_Single_Con_RuralRebate = objGetRuralRebate1.clsGetRuralRbt.Single_Con_RuralRebate;

                    #endregion Rural Rebate

                    #region REBATE
                    // GJ rebates follow the LT rebate sequence but without the solar flag, and a
                    // general rebate id of 3 is skipped. The main bill's rebate amount is passed
                    // in as Rebate.
                    clsGetRebate objclsGetRebate1 = new clsGetRebate();
                    objclsGetRebate1.BM = objCalc.GJ_BM;
                    objclsGetRebate1.EC = objCalc.GJ_EC;
                    objclsGetRebate1.FC = objCalc.GJ_FC;
                    objclsGetRebate1.Rebate = objCalc.Rebate;
                    objclsGetRebate1.Units = objCalc.iUnits;
                    objclsGetRebate1.prevreadingdate = objCalc.prevreadingdate;
                    objclsGetRebate1.sReadingDate = objCalc.sReadingDate;
                    objclsGetRebate1.TariffCode = objCalc.TariffCode;
                    objclsGetRebate1.RebateCode = objCalc.RebateCode;
                    objclsGetRebate1.RebateStartDate = objCalc.RebateStartDate;
                    objclsGetRebate1.RebateEndDate = objCalc.RebateEndDate;
                    objclsGetRebate1.NoofConn = objCalc.NoofConn;
                    GetRebate objGetRebate1 = new GetRebate();
                    objGetRebate1.objclsGetRebate = objclsGetRebate1;

                    if (objCalc.iPLOOMRebate == 1)
                    {
                        objCalc.GJ_sRebateName = "PowerLoom";
                        objGetRebate1 = objGetRebate1.CalcRebate(objCalc.iPLOOMRebate, objGetRebate1);
                        objCalc.GJ_AdjforPrint = objGetRebate1.objclsGetRebate.AdjforPrint;
                        objCalc.GJ_Rebate = objGetRebate1.objclsGetRebate.Rebate;
                        objCalc.GJ_RebateforPrint = objGetRebate1.objclsGetRebate.RebateforPrint;
                        objCalc.GJ_PloomRebate = objGetRebate1.objclsGetRebate.Rebate;
                        objCalc.GJRebateDetails = "Total PowerLoom Rebate = -" + objGetRebate1.objclsGetRebate.RebateDetails;
                        objCalc.GJ_Single_Rebate = objGetRebate1.objclsGetRebate.Single_Rebate;
                    }
                    if (objCalc.iCharitableRebate == 2)
                    {
                        objCalc.GJ_sRebateName = "Charitable";
                        objGetRebate1 = objGetRebate1.CalcRebate(objCalc.iCharitableRebate, objGetRebate1);
                        objCalc.GJ_AdjforPrint = objGetRebate1.objclsGetRebate.AdjforPrint;
                        objCalc.GJ_Rebate = objGetRebate1.objclsGetRebate.Rebate;
                        objCalc.GJ_RebateforPrint = objGetRebate1.objclsGetRebate.RebateforPrint;
                        objCalc.GJ_CharitableRebate = objGetRebate1.objclsGetRebate.Rebate;
                        objCalc.GJ_RebateRate = objGetRebate1.objclsGetRebate.dRebateRate;
                        objCalc.GJRebateDetails = "Total Charitable Rebate = -" + objGetRebate1.objclsGetRebate.RebateDetails;
                        objCalc.GJ_Single_Rebate = objGetRebate1.objclsGetRebate.Single_Rebate;
                    }
                    if (objCalc.iHandicapRebate == 4)
                    {
                        objCalc.GJ_sRebateName = "Handi Cap";
                        objGetRebate1 = objGetRebate1.CalcRebate(objCalc.iHandicapRebate, objGetRebate1);
                        objCalc.GJ_AdjforPrint = objGetRebate1.objclsGetRebate.AdjforPrint;
                        objCalc.GJ_Rebate = objGetRebate1.objclsGetRebate.Rebate;
                        objCalc.GJ_RebateforPrint = objGetRebate1.objclsGetRebate.RebateforPrint;
                        objCalc.GJ_HandicapRebate = objGetRebate1.objclsGetRebate.Rebate;
                        objCalc.GJRebateDetails = "Total Handi Cap Rebate = -" + objGetRebate1.objclsGetRebate.RebateDetails;
                        objCalc.GJ_Single_Rebate = objGetRebate1.objclsGetRebate.Single_Rebate;
                    }
                    if (objCalc.iIPSetRebate == 5)
                    {
                        objCalc.GJ_sRebateName = "Ip Set";
                        objGetRebate1 = objGetRebate1.CalcRebate(objCalc.iIPSetRebate, objGetRebate1);
                        objCalc.GJ_AdjforPrint = objGetRebate1.objclsGetRebate.AdjforPrint;
                        objCalc.GJ_Rebate = objGetRebate1.objclsGetRebate.Rebate;
                        objCalc.GJ_RebateforPrint = objGetRebate1.objclsGetRebate.RebateforPrint;
                        objCalc.GJ_IpSetRebate = objGetRebate1.objclsGetRebate.Rebate;
                        objCalc.GJRebateDetails = "Total Ip Set Rebate = -" + objGetRebate1.objclsGetRebate.RebateDetails;
                        objCalc.GJ_Single_Rebate = objGetRebate1.objclsGetRebate.Single_Rebate;
                    }
                    if (objCalc.iFreelightRebate == 6)
                    {
                        objCalc.GJ_sRebateName = "Free Light";
                        objGetRebate1 = objGetRebate1.CalcRebate(objCalc.iFreelightRebate, objGetRebate1);
                        objCalc.GJ_AdjforPrint = objGetRebate1.objclsGetRebate.AdjforPrint;
                        objCalc.GJ_Rebate = objGetRebate1.objclsGetRebate.Rebate;
                        objCalc.GJ_RebateforPrint = objGetRebate1.objclsGetRebate.RebateforPrint;
                        objCalc.GJ_FreeLightRebate = objGetRebate1.objclsGetRebate.Rebate;
                        objCalc.GJRebateDetails = "Total Free Light Rebate = -" + objGetRebate1.objclsGetRebate.RebateDetails;
                        objCalc.GJ_Single_Rebate = objGetRebate1.objclsGetRebate.Single_Rebate;
                    }
                    if (objCalc.iMSMERebate == 12)
                    {
                        objCalc.GJ_sRebateName = "MSME";
                        objGetRebate1 = objGetRebate1.CalcRebate(objCalc.iMSMERebate, objGetRebate1);
                        objCalc.GJ_AdjforPrint = objGetRebate1.objclsGetRebate.AdjforPrint;
                        objCalc.GJ_Rebate = objGetRebate1.objclsGetRebate.Rebate;
                        objCalc.GJ_RebateforPrint = objGetRebate1.objclsGetRebate.RebateforPrint;
                        objCalc.GJ_MSMERebate = objGetRebate1.objclsGetRebate.Rebate;
                        objCalc.GJRebateDetails = "Total MSME Rebate = -" + objGetRebate1.objclsGetRebate.RebateDetails;
                        objCalc.GJ_Single_Rebate = objGetRebate1.objclsGetRebate.Single_Rebate;
                    }
                    if (objCalc.iRebateId > 0)
                    {
                        if (objCalc.iRebateId != 3)
                        {
                            objGetRebate1 = objGetRebate1.CalcRebate(objCalc.iRebateId, objGetRebate1);
                            objCalc.GJ_AdjforPrint = objGetRebate1.objclsGetRebate.AdjforPrint;
                            objCalc.GJ_Rebate = objGetRebate1.objclsGetRebate.Rebate;
                            objCalc.GJ_RebateforPrint = objGetRebate1.objclsGetRebate.RebateforPrint;
                            objCalc.GJ_sRebateName = objGetRebate1.objclsGetRebate.sRebateName;
                            objCalc.GJRebateDetails = "Total " + objCalc.GJ_sRebateName + " Rebate = -" + objGetRebate1.objclsGetRebate.RebateDetails;
                            objCalc.GJ_Single_Rebate = objGetRebate1.objclsGetRebate.Single_Rebate;
                        }
                    }

                    // Statuses 1, 34 and 15 carry no GJ rebate, so both rebate figures are zeroed
                    // after the calculations.
                    if (objCalc.sCurMnthMeterStatus == "1" || objCalc.sCurMnthMeterStatus == "34" || objCalc.sCurMnthMeterStatus == "15")
                    {
                        objCalc.GJ_RebateforPrint = 0;
                        objCalc.GJ_Rebate = 0;
                    }
                    #endregion REBATE

                    // The subsidy amount is the GJ energy, tax, fixed and FAC charges less both GJ
                    // rebates. Example: 800 + 40 + 100 + 20 − 5 − 10 = 945.
                    objCalc.GJ_SUBSIDY_AMNT = objCalc.GJ_EC + objCalc.GJ_ECTax + objCalc.GJ_FC + objCalc.GJ_FAC - objCalc.GJ_RuralRebate - objCalc.GJ_RebateforPrint;
                }
                #endregion GJ-CALCULATION

                // The billed units saved before the GJ section are put back, so later steps and
                // the stored bill use them rather than the subsidy units.
                objCalc.iUnits = riUnits;

                #region GOKSUBSIDY_CHANGES_START

                // The GOK subsidy works from the restored units, MCUnits, energy charge, FAC,
                // tariff difference, rebate and BM.
                clsGetGOKSubsidy objclsGetGOKSubsidy = new clsGetGOKSubsidy();
                objclsGetGOKSubsidy.Units = objCalc.iUnits;
                objclsGetGOKSubsidy.MCUnits = objCalc.MCUnits;
                objclsGetGOKSubsidy.TariffCode = objCalc.TariffCode;
                objclsGetGOKSubsidy.EC = objCalc.EC;
                objclsGetGOKSubsidy.FAC = objCalc.FAC;
                objclsGetGOKSubsidy.Revised_tariff_diff = objCalc.Revised_tariff_diff;
                objclsGetGOKSubsidy.Rebate = objCalc.Rebate;
                objclsGetGOKSubsidy.BM = objCalc.BM;
                objclsGetGOKSubsidy.GJ_is_eligible = objCalc.GJ_is_eligible;
                objclsGetGOKSubsidy.ClientCode = objCalc.ClientCode;

                GetGOKSubsidy objGetGOKSubsidy = new GetGOKSubsidy();
                objGetGOKSubsidy.objclsGetGOKSubsidy = objclsGetGOKSubsidy;
                objGetGOKSubsidy = objGetGOKSubsidy.CalculateGOKSubsidy(objGetGOKSubsidy);

                objCalc.GOKforPrint = objGetGOKSubsidy.objclsGetGOKSubsidy.GOKforPrint;
                objCalc.GOKAmnt = objGetGOKSubsidy.objclsGetGOKSubsidy.GOKAmnt;
                #endregion GOKSUBSIDY

                #region CALCULATE CREDIT AMOUNT
                // The credit calculation returns CreditorRebate, AdjforPrint and dOffclightamnt.
                // The updated AdjforPrint then feeds the net amount.
                clsGetCreditAmount objclsGetCreditAmount = new clsGetCreditAmount();
                objclsGetCreditAmount.TariffCode = objCalc.TariffCode;
                objclsGetCreditAmount.FinalFC = objCalc.FC;
                objclsGetCreditAmount.EC = objCalc.EC;
                objclsGetCreditAmount.FAC = objCalc.FAC;
                objclsGetCreditAmount.Tax = objCalc.Tax;
                objclsGetCreditAmount.CCBCreditAdj = objCalc.CCBCreditAdj;
                objclsGetCreditAmount.CreditorRebate = objCalc.CreditorRebate;
                objclsGetCreditAmount.DLAdjustment = objCalc.DLAdjustment;
                objclsGetCreditAmount.AdjforPrint = objCalc.AdjforPrint;

                GetCreditAmount objGetCreditAmount = new GetCreditAmount();
                objGetCreditAmount.objclsGetCreditAmount = objclsGetCreditAmount;
                objGetCreditAmount = objGetCreditAmount.CalculateCreditAmount(objGetCreditAmount);
                objCalc.CreditorRebate = objGetCreditAmount.objclsGetCreditAmount.CreditorRebate;
                objCalc.AdjforPrint = objGetCreditAmount.objclsGetCreditAmount.AdjforPrint;
                objCalc.dOffclightamnt = objGetCreditAmount.objclsGetCreditAmount.dOffclightamnt;

                /// SURCHARGE SECTION ////   START ///////////////////////////////////
                clsGetSurcharge objclsGetSurcharge = new clsGetSurcharge();
                // The surcharge request carries voltage class, cross-subsidy settings and the
                // captive, non-captive and open-access energy. Its charges and rates replace the
                // object's, and the charges feed the net amount.
                objclsGetSurcharge.TariffCode = objCalc.TariffCode;
                objclsGetSurcharge.iVoltageClass = objCalc.iVoltageClass;
                objclsGetSurcharge.CrossEnable = objCalc.CrossEnable;
                objclsGetSurcharge.dHTSurChargeCrossSubsidyRate = objCalc.dHTSurChargeCrossSubsidyRate;
                objclsGetSurcharge.dNonCaptiveEnergy = objCalc.dNonCaptiveEnergy;
                objclsGetSurcharge.dOpenAccessConsumed = objCalc.dOpenAccessConsumed;
                objclsGetSurcharge.iRebateId = objCalc.iRebateId;
                objclsGetSurcharge.dCaptiveEnergy = objCalc.dCaptiveEnergy;
                objclsGetSurcharge.ClientCode = objCalc.ClientCode;

                GetSurcharge objGetSurcharge = new GetSurcharge();
                objGetSurcharge.objclsGetSurcharge = objclsGetSurcharge;
                objGetSurcharge = objGetSurcharge.CaluclateSurcharge(objGetSurcharge);

                objCalc.dCrossSubsidyCharges = objGetSurcharge.objclsGetSurcharge.dCrossSubsidyCharges;
                objCalc.dWheeledEnergyCaptiveTax = objGetSurcharge.objclsGetSurcharge.dWheeledEnergyCaptiveTax;
                objCalc.dAdditionalChargesNonCaptiveRegenrators = objGetSurcharge.objclsGetSurcharge.dAdditionalChargesNonCaptiveRegenrators;
                objCalc.dAdditionalChargesEnergyProcuredAmount = objGetSurcharge.objclsGetSurcharge.dAdditionalChargesEnergyProcuredAmount;
                objCalc.dHTSurChargeRegenRate = objGetSurcharge.objclsGetSurcharge.dHTSurChargeRegenRate;
                objCalc.dWheelingCaptiveTaxRate = objGetSurcharge.objclsGetSurcharge.dWheelingCaptiveTaxRate;
                objCalc.dHTSurChargeCrossSubsidyRate = objGetSurcharge.objclsGetSurcharge.dHTSurChargeCrossSubsidyRate;
                objCalc.dAdditionalChargesEnergyProcuredRate = objGetSurcharge.objclsGetSurcharge.dAdditionalChargesEnergyProcuredRate;


                /// SURCHARGE SECTION ////   END   //////////////////////////////////

                //This Change Made for ROUND OFF
                objCalc.ConsCredit = objCalc.ConsCredit + objCalc.LastRoundOffAmnt;
                #endregion CALCULATE CREDIT AMOUNT
            }

                #region -----------TDS Calculation-------------
                // TDS is looked up by account id and reading date for each bill that gets this
                // far, whether or not charges were calculated above.
                TDSAmount objTDSPay = new TDSAmount();
                objTDSPay = objTDSPay.GetTDSAmount(objCalc.shiddenAccountid, objCalc.sReadingDate);
                objCalc.tdsActualAmount = objTDSPay.tdsActualAmount;
                objCalc.tdsDeclaredAmount = objTDSPay.tdsDeclaredAmount;
                objCalc.tdsDiffAmount = objTDSPay.tdsDiffAmount;
                objCalc.tdsMonth = objTDSPay.tdsMonth;
                objCalc.tdsTransId = objTDSPay.tdsTransId;
                objCalc.ArrearTDS = objTDSPay.ArrearTDS;
                objCalc.isTDS = objTDSPay.isTDS;
                #endregion -----------TDS Calculation-------------

                #region CALCULATE_NET_AMOUNT
                // The net-amount request gathers the charges, rebates, arrears and adjustments set
                // so far, together with the TDS figures just looked up.
                clsGetNetAmount objclsGetNetAmount = new clsGetNetAmount();
                objclsGetNetAmount.sCurMnthMeterStatus = objCalc.sCurMnthMeterStatus;
                objclsGetNetAmount.EC = objCalc.EC;
                objclsGetNetAmount.FC = objCalc.FC;
                objclsGetNetAmount.FAC = objCalc.FAC;
                objclsGetNetAmount.Tax = objCalc.Tax;
                objclsGetNetAmount.RecordedBMD = objCalc.RecordedBMD;
                objclsGetNetAmount.PFPenality = objCalc.PFPenality;
                objclsGetNetAmount.Interest = objCalc.Interest;
                objclsGetNetAmount.Others = objCalc.Others;
                objclsGetNetAmount.Revised_tariff_diff = objCalc.Revised_tariff_diff;
                objclsGetNetAmount.TODCharges = objCalc.TODCharges;
                objclsGetNetAmount.Rebate = objCalc.Rebate;
                objclsGetNetAmount.RebateforPrint = objCalc.RebateforPrint;
                objclsGetNetAmount.PromptPayment = objCalc.PromptPayment;
                objclsGetNetAmount.RuralRebate = objCalc.RuralRebate;
                objclsGetNetAmount.dSundryCharges = objCalc.dSundryCharges;
                objclsGetNetAmount.dVigilanceCharges = objCalc.dVigilanceCharges;
                objclsGetNetAmount.dDandRFeeCharges = objCalc.dDandRFeeCharges;
                objclsGetNetAmount.dDisputeCharges = objCalc.dDisputeCharges;
                objclsGetNetAmount.dCrossSubsidyCharges = objCalc.dCrossSubsidyCharges;
                objclsGetNetAmount.dAdditionalChargesNonCaptiveRegenrators = objCalc.dAdditionalChargesNonCaptiveRegenrators;
                objclsGetNetAmount.dWheeledEnergyCaptiveTax = objCalc.dWheeledEnergyCaptiveTax;
                objclsGetNetAmount.dAdditionalChargesEnergyProcuredAmount = objCalc.dAdditionalChargesEnergyProcuredAmount;
                objclsGetNetAmount.dPayableforConsumer = objCalc.dPayableforConsumer;
                objclsGetNetAmount.Arrears = objCalc.Arrears;
                objclsGetNetAmount.dArrearsTax = objCalc.dArrearsTax;
                objclsGetNetAmount.dOLDArrearsTaxInterest = objCalc.dOLDArrearsTaxInterest;
                objclsGetNetAmount.dOLDArrearsTax = objCalc.dOLDArrearsTax;
                objclsGetNetAmount.AdjforPrint = objCalc.AdjforPrint;
                objclsGetNetAmount.MD_CGST = objCalc.MD_CGST;
                objclsGetNetAmount.MD_SGST = objCalc.MD_SGST;
                objclsGetNetAmount.GOKforPrint = objCalc.GOKforPrint;
                objclsGetNetAmount.INTOnDep = objCalc.INTOnDep;
                objclsGetNetAmount.LastRoundOffAmt = objCalc.LastRoundOffAmnt;
                objclsGetNetAmount.ClientCode = objCalc.ClientCode;
                objclsGetNetAmount.ConsCredit = objCalc.ConsCredit;
                objclsGetNetAmount.EED = objCalc.EED;
                objclsGetNetAmount.EEC = objCalc.EEC;
                objclsGetNetAmount.TMCCharges = objCalc.TMCCharges;
                objclsGetNetAmount.InstallmentAmt = objCalc.InstallmentAmt;
                objclsGetNetAmount.CheckBounceAmt = objCalc.CheckBounceAmount;
                objclsGetNetAmount.tdsDeclaredAmount = objCalc.tdsDeclaredAmount;
                objclsGetNetAmount.isTDS = objCalc.isTDS;
                objclsGetNetAmount.TariffDiffAmount = objCalc.TariffDiffAmount;
                objclsGetNetAmount.TariffDiffEMIAmount = objCalc.TariffDiffEMIAmount;

                // The tag line comes straight from configuration and is null when the key is
                // absent.
                objCalc.TariffDiffTagLine = ConfigurationManager.AppSettings["TARIFFREVISIONTAGLINE"];
                if (objCalc.ClientCode == 200)
                {
                    // Client 200 accounts with TCSFlag 1 get TCS of 0.1% of the last bill amount,
                    // rounded to two decimals. Example: 12345.67 gives 12.35.
                    if (objCalc.TCSFlag == 1)
                    {
                        objclsGetNetAmount.Misc_TCS_Amt = Math.Round(objCalc.LastCurrBillAmt * 0.001, 2);
                    }
                }

                // ConsumptionCharges is fixed, energy, FAC and tax charges plus the CT/PT amount,
                // less the rural rebate and the printed rebate. Example: 200 + 800 + 50 + 40 + 10
                // − 5 − 15 = 1080.
                objclsGetNetAmount.ConsumptionCharges = objclsGetNetAmount.FC +
                    objclsGetNetAmount.EC +
                    objclsGetNetAmount.FAC +
                    objclsGetNetAmount.Tax +
                    objCalc.CT_PT_Amount -
                    objclsGetNetAmount.RuralRebate -
                    objclsGetNetAmount.RebateforPrint;

                // The GJ bill amount is those charges less the subsidy amount, rounded to three
                // decimals; for example 1080 − 945 = 135. It is sent to the net-amount calculation
                // as BillAmount.
                objCalc.GJ_BillAmount = Math.Round((objclsGetNetAmount.ConsumptionCharges - objCalc.GJ_SUBSIDY_AMNT), 3);

                objclsGetNetAmount.BillAmount = objCalc.GJ_BillAmount;
                GetNetAmount objGetNetAmount = new GetNetAmount();
                objGetNetAmount.objclsGetNetAmount = objclsGetNetAmount;
                // CalcNetAmount's results replace the current bill amount, rebate, round-off, net,
                // final and TCS figures on the object.
                objGetNetAmount = objGetNetAmount.CalcNetAmount(objGetNetAmount);
                objCalc.CurrentBillAmnt = objGetNetAmount.objclsGetNetAmount.CurrentBillAmnt;
                objCalc.RebateforPrint = objGetNetAmount.objclsGetNetAmount.RebateforPrint;
                objCalc.Rebate = objGetNetAmount.objclsGetNetAmount.Rebate;
                objCalc.RoundoffAmnt = objGetNetAmount.objclsGetNetAmount.RoundoffAmnt;
                objCalc.NetAmount = objGetNetAmount.objclsGetNetAmount.NetAmount;
                objCalc.ConsumptionCharges = objGetNetAmount.objclsGetNetAmount.ConsumptionCharges;
                objCalc.FinalNetAmount = objGetNetAmount.objclsGetNetAmount.FinalNetAmount;
                objCalc.Misc_TCS_Amt = objGetNetAmount.objclsGetNetAmount.Misc_TCS_Amt;
                // The TDS figures are read back from the request object rather than from the
                // object CalcNetAmount returned.
                objCalc.tdsAmount = objclsGetNetAmount.tdsAmount;
                objCalc.tdsDeclaredAmount = objclsGetNetAmount.tdsDeclaredAmount;
                objCalc.tdsCurrentMonth = objclsGetNetAmount.tdsCurrentMonth;
                // Final arrears add current arrears, old arrears tax and its interest, and arrears
                // tax, rounded to two decimals.
                objCalc.FinalArrears = Math.Round(objCalc.Arrears + objCalc.dOLDArrearsTax + objCalc.dOLDArrearsTaxInterest + objCalc.dArrearsTax, 2);
                #endregion CALCULATE_NET_AMOUNT

                // RecordedBMD returns to the figure captured before the BMD calculators, that is,
                // after the status reset or the two-meter sum.
                objCalc.RecordedBMD = bmdbm;
                #region CALCULATION-SLAB-MERGE
                // The slab row count follows the EC detail list when it has rows, otherwise the FC
                // list. With both empty, iNoOfSlabRows keeps its value.
                if (objCalc.lstECDetails.Count > 0 || objCalc.lstFCDetails.Count > 0)
                {
                    if (objCalc.lstECDetails.Count > 0)
                    {
                        objCalc.iNoOfSlabRows = objCalc.lstECDetails.Count;
                    }
                    else
                    {
                        objCalc.iNoOfSlabRows = objCalc.lstFCDetails.Count;
                    }
                }
                #endregion CALCULATION-SLAB-MERGE

                // When the previous status was 1, 15 or 34 and the current one is 3, 5, 36 or 37,
                // NoOfDays is the span up to the current reading. Client 100 measures from
                // ActualReadingDate, which also becomes prevreadingdate; other clients measure
                // from prevreadingdate. TotalDays can be fractional if the stored times of day
                // differ.
                if ((objCalc.PreMeterStatus == 1 || objCalc.PreMeterStatus == 15 || objCalc.PreMeterStatus == 34) && (objCalc.sCurMnthMeterStatus == "3" || objCalc.sCurMnthMeterStatus == "5" || objCalc.sCurMnthMeterStatus == "36" || objCalc.sCurMnthMeterStatus == "37"))
                {
                    if (objCalc.ClientCode == 100)
                    {
                        objCalc.prevreadingdate = objCalc.ActualReadingDate;
                        var dtCurreading = Convert.ToDateTime(objCalc.sReadingDate);
                        var dtPrereading = Convert.ToDateTime(objCalc.ActualReadingDate);
                        TimeSpan span = dtCurreading - dtPrereading;
                        objCalc.NoOfDays = span.TotalDays;
                    }
                    else
                    {
                        var dtCurreading = Convert.ToDateTime(objCalc.sReadingDate);
                        var dtPrereading = Convert.ToDateTime(objCalc.prevreadingdate);
                        TimeSpan span = dtCurreading - dtPrereading;
                        objCalc.NoOfDays = span.TotalDays;
                    }
                }

                // Client 200 with a previous status of 37 or 36 also restarts the period from
                // ActualReadingDate and measures NoOfDays from it.
                if ((objCalc.PreMeterStatus == 37 || objCalc.PreMeterStatus == 36) && objCalc.ClientCode == 200)
                {
                    objCalc.prevreadingdate = objCalc.ActualReadingDate;
                    var dtCurreading = Convert.ToDateTime(objCalc.sReadingDate);
                    var dtPrereading = Convert.ToDateTime(objCalc.prevreadingdate);
                    TimeSpan span = dtCurreading - dtPrereading;
                    objCalc.NoOfDays = span.TotalDays;
                }
                // VEU, EED and EEC are rounded to two decimals with Math.Round's default to-even
                // rule at an exact midpoint. Example: 2.125 becomes 2.12.
                objCalc.VEU = Math.Round(objCalc.VEU, 2);
                objCalc.EED = Math.Round(objCalc.EED, 2);
                objCalc.EEC = Math.Round(objCalc.EEC, 2);

                // The image flag is looked up from the status as an integer. A non-numeric status
                // throws FormatException into the catch, and a null status converts to 0.
                objCalc.IsImageEligible = objCalc.GetImageCaptureFlag(Convert.ToInt32(objCalc.sCurMnthMeterStatus));
            }
            catch (Exception ex)
            {
                // The error is logged and the bill is marked failed (StatusId -1), as a refused
                // bill is, with the error as its message.
                clsErrorLog.LogError(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, "web", ex.StackTrace);
                objCalc.StatusId = -1;
                objCalc.message = ex.Message;
            }
            // Completed and failed bills both return the caller's own object here; a refused bill
            // returned it earlier with the same StatusId of -1.
            return objCalc;
        }

        #endregion
    }
}
