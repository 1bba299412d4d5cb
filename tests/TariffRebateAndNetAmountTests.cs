using System;
using System.Configuration;
using Xunit;
using ZALDENIX.BULKBILLGENERATION.VALIDATIONCONSOLE;
using ZALDENIX.PGSQL.DAL;

namespace ZALDENIX.BULKBILLGENERATION.VALIDATIONCONSOLE.Tests
{
    /// <summary>
    /// Rebates, credits, TDS and the net amount through BillGeneration.CalculateBill, on a row filled
    /// as BillCalculation.CalculateBulkBill maps a stored row (CLIENTCODE 200). Rates of db/schema.sql:
    /// tariff 21 bills 100 units and 5 kW with EC 400 (100 x 4), FC 380 (60 + 4 x 80), FAC 25 (one
    /// connection-month) and duty 10 (100 x 0.10), 815 in all; rural rebate 0.50 a unit,
    /// rebates a unit solar 0.50, power loom 1.25, MSME 0.30; CT/PT 1 100 a month; TMC 10 a kVA a month.
    /// </summary>
    public class TariffRebateAndNetAmountTests
    {
        // LT2A, normal reading 1000 -> 1100 at meter constant 1 (100 units), one connection, one month.
        private static BillGeneration Row(string accountId, int installationStatus)
        {
            return new BillGeneration
            {
                ClientCode = 200, sAccountid = accountId, shiddenAccountid = accountId, TariffCode = 21, sTariff = "LT2A",
                TariffCategory = "LT", sCurMnthMeterStatus = "3", InstalationStatus = installationStatus, IR = 1000,
                FR = 1100, dPresentReading = 1100, MeterConstant = 1, MeterConstantSecondary = 1, NoofConn = 1, BM_Month = 1,
                Loadkw = 5, Load = 5, GruhaJyothiUnits = 200, sReadingDate = "2024-05-15", prevreadingdate = "2024-04-15",
                ActualReadingDate = "2024-04-15", RebateStartDate = "", RebateEndDate = "", FeederType = "U"
            };
        }

        // The last matching flag sets the rebate; a reading after the rebate's end date gets none.
        [Theory]
        [InlineData(3, 0, 0, "", 50.00, "Total Solar Rebate = -50.00", 715.00)]
        [InlineData(3, 1, 0, "", 125.00, "Total PowerLoom Rebate = -125.00", 640.00)]
        [InlineData(0, 0, 12, "", 30.00, "Total MSME = -30.00", 735.00)]
        [InlineData(3, 0, 0, "2024-03-31", 0.00, "Total Solar Rebate = -0.00", 765.00)]
        public void RebatesComeOffTheConsumptionCharges(int solar, int ploom, int rebateId, string endDate, double rebate, string details, double consumption)
        {
            BillGeneration row = Row("C3REB" + solar + ploom + rebateId, 3);
            row.iSolarRebate = solar;
            row.iPLOOMRebate = ploom;
            row.iRebateId = rebateId;
            row.RebateEndDate = endDate;

            BillGeneration bill = new BillGeneration().CalculateBill(row);

            Assert.Equal(100, bill.iUnits);
            Assert.Equal(rebate, bill.RebateforPrint);
            Assert.Equal(rebate, bill.Rebate);
            Assert.Equal(details, bill.RebateDetails);
            Assert.Equal(50.00, bill.RuralRebate);
            Assert.Equal("Rural Rebate", bill.sRuralRebateName);
            Assert.Equal(consumption, bill.ConsumptionCharges);  // 815 - 50 rural - rebate
        }

        // A reading that bills the door-locked months credits back their DL amount with the CCB
        // credit; the last round-off is credited too. CT/PT and TMC are charged for client 200.
        [Theory]
        [InlineData("3", 150.00, 914.60, 1115)]  // 815 + 100 CT/PT - 50 rural - 50 solar + 250 TMC - 150 - 0.40
        [InlineData("2", 30.00, 724.60, 925)]    // no units: 380 FC + 25 FAC + 100 CT/PT + 250 TMC - 30 - 0.40
        public void CreditsComeOffTheCurrentBill(string status, double credit, double current, double final)
        {
            BillGeneration row = Row("C3CRD" + status, 3);
            row.sCurMnthMeterStatus = status;
            row.DLAdjustment = 120;
            row.OriginalDLAdjustment = 120;
            row.CCBCreditAdj = 30;
            row.LastRoundOffAmnt = 0.40;
            row.iSolarRebate = 3;
            row.CT_PT_ID = 1;
            row.TMC_Type = 1;
            row.DTC_Capacity = 25;
            row.Arrears = 200;

            BillGeneration bill = new BillGeneration().CalculateBill(row);

            Assert.Equal(credit - 30, bill.DLAdjustment);
            Assert.Equal(credit, bill.AdjforPrint);
            Assert.Equal(0.40, bill.ConsCredit);
            Assert.Equal(100, bill.CT_PT_Amount);
            Assert.Equal(250, bill.TMCCharges);
            Assert.Equal(current, bill.CurrentBillAmnt);
            Assert.Equal(current + 200, bill.NetAmount);
            Assert.Equal(final, bill.FinalNetAmount);
            Assert.Equal(0.40, bill.RoundoffAmnt, 2);
        }

        // Without charges worked out (installation status not 3): the month's other charges less
        // its credits, plus arrears, paid in whole rupees with halves away from zero.
        [Theory]
        [InlineData(1000.25, 0, 0, 1034.60, 1034.60, 1035, 0.40)]
        [InlineData(1000.05, 0, 0, 1034.40, 1034.40, 1034, -0.40)]
        [InlineData(800.15, 0, 200, 834.50, 1034.50, 1035, 0.50)]
        [InlineData(10, 56.85, 0, -12.50, -12.50, -13, -0.50)]
        public void NetAmountIsRoundedToRupees(double others, double promptPayment, double arrears, double current, double net, double final, double roundoff)
        {
            BillGeneration row = Row("C3NET", 1);
            row.Others = others;
            row.Interest = 34.35;
            row.PromptPayment = promptPayment;
            row.Arrears = arrears;

            BillGeneration bill = new BillGeneration().CalculateBill(row);

            Assert.Equal(current, bill.CurrentBillAmnt);
            Assert.Equal(net, bill.NetAmount);
            Assert.Equal(final, bill.FinalNetAmount);
            Assert.Equal(roundoff, bill.RoundoffAmnt);
        }

        // TDS declared for the month is deducted; TCS (0.1% of the last bill) is added after the
        // current bill. An account without a TDS row has none.
        [Theory]
        [InlineData("C3TDS", 1, true, 1030.00)]
        [InlineData("C3NOTDS", 0, false, 1000.00)]
        public void TdsIsDeductedAndTcsAdded(string accountId, int tcsFlag, bool isTds, double net)
        {
            new PGSqlConnection(Convert.ToString(ConfigurationManager.AppSettings["pgSQLPassword"])).ExecuteQry(
                "DELETE FROM \"TDS_DETAILS\" WHERE \"ACCOUNT_ID\" = 'C3TDS'; INSERT INTO \"TDS_DETAILS\" (\"ACCOUNT_ID\", \"TDS_MONTH\", \"DECLARED_AMOUNT\", \"ACTUAL_AMOUNT\", \"ARREAR_TDS\") VALUES ('C3TDS', '2024-05-01', 20, 25, 5)");
            BillGeneration row = Row(accountId, 1);
            row.Others = 1000;
            row.TCSFlag = tcsFlag;
            row.LastCurrBillAmt = 50000;

            BillGeneration bill = new BillGeneration().CalculateBill(row);

            Assert.Equal(isTds, bill.isTDS);
            Assert.Equal(1000.00, bill.CurrentBillAmnt);
            Assert.Equal(tcsFlag * 50.00, bill.Misc_TCS_Amt);
            Assert.Equal(isTds ? 20 : 0, bill.tdsAmount);
            Assert.Equal(isTds ? 20 : 0, bill.tdsCurrentMonth);
            Assert.Equal(isTds ? 5 : 0, bill.tdsDiffAmount);
            Assert.Equal(isTds ? 5 : 0, bill.ArrearTDS);
            Assert.Equal(isTds ? "2024-05" : null, bill.tdsMonth);
            Assert.Equal(net, bill.NetAmount);
        }
    }
}
