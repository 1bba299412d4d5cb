-- Schema of the bulk-bill validation console: every table the code names, every function it
-- calls, and the master data the jobs need. Loaded into a fresh database by scripts/services.sh.

-- ============================================================================================
-- Tariff rates (read by ZALDENIX.CALCULATION through get_tariff_rates)
-- One row per slab of one charge of one tariff, valid from EFFECTIVE_FROM until EFFECTIVE_TO.
-- TARIFF_CODE 0 holds rates that apply to every tariff without rows of its own.
-- ============================================================================================
CREATE TABLE "TARIFF_RATES" (
    "ID" serial PRIMARY KEY,
    "TARIFF_CODE" integer NOT NULL,
    "CHARGE_TYPE" varchar(30) NOT NULL,
    "SLAB_FROM" numeric NOT NULL DEFAULT 0,
    "SLAB_TO" numeric,
    "RATE" numeric NOT NULL,
    "EFFECTIVE_FROM" date NOT NULL DEFAULT '2000-01-01',
    "EFFECTIVE_TO" date
);

-- The slabs of one charge in force on a date: the tariff's own rows, else those of tariff 0.
CREATE FUNCTION get_tariff_rates(tariff_code integer, charge_type text, on_date date)
RETURNS TABLE(slab_from numeric, slab_to numeric, rate numeric) AS $$
    SELECT r."SLAB_FROM", r."SLAB_TO", r."RATE"
      FROM "TARIFF_RATES" r
     WHERE r."CHARGE_TYPE" = charge_type
       AND r."TARIFF_CODE" = (SELECT CASE WHEN EXISTS (SELECT 1 FROM "TARIFF_RATES" t
                                                        WHERE t."TARIFF_CODE" = tariff_code
                                                          AND t."CHARGE_TYPE" = charge_type)
                                          THEN tariff_code ELSE 0 END)
       AND r."EFFECTIVE_FROM" <= on_date
       AND (r."EFFECTIVE_TO" IS NULL OR r."EFFECTIVE_TO" >= on_date)
     ORDER BY r."SLAB_FROM";
$$ LANGUAGE sql STABLE;

-- ============================================================================================
-- Upload queue, validated rows, ledger tables (names and columns as the code's SQL writes them)
-- ============================================================================================
-- One row per uploaded spreadsheet; a file is pending until the console sets its END_TIME.
CREATE TABLE "BULKBILLGENERATION_FILEUPLOAD" (
    "ID" serial PRIMARY KEY,
    "FILE_PATH" text,
    "FILE_NAME" text,
    "LOCCODE" integer,
    "CREATED_BY" integer,
    "CREATED_DATE" timestamp NOT NULL DEFAULT now(),
    "IS_RUNNING" integer NOT NULL DEFAULT 0,
    "START_TIME" timestamp,
    "END_TIME" timestamp,
    "TOTAL_RECORDS" integer,
    "STATUS" integer NOT NULL DEFAULT 0,
    "MESSAGE" text,
    "PDF_PATH" text,
    "SUCCESS_VALIDATION" integer NOT NULL DEFAULT 0,
    "FAILURE_VALIDATION" integer NOT NULL DEFAULT 0,
    "SUCCESS_BILLING" integer NOT NULL DEFAULT 0,
    "FAILURE_BILLING" integer NOT NULL DEFAULT 0
);

-- One row per validated spreadsheet row: the members of ValidateBulkFile that BillCalculation
-- reads, each column named as the member in upper case (the JSON key upper-cased), except four
-- named as BillCalculation reads them (STARIF, TARIFF_DIFF_AMNT, EMI_AMOUNT, NO_OF_EMI);
-- IS_PERMANENT and BM_TEMPORARYCONN have no member and stay NULL.
CREATE TABLE "BULKFILE_BILLING_DETAILS" (
    "REF_ID" integer NOT NULL, "CRBY" integer, "BILLINGSTATUS" integer, "BILLINGDATE" timestamp,
    "SACCOUNTID" text NOT NULL, "SHIDDENACCOUNTID" text, "SMRCODE" text, "ISGOVTPVTINST" text,
    "SSUBDIVISION" text, "SRRNO" text, "SHIDDENRRNO" text, "SCURMNTHMETERSTATUS" text,
    "SCURMNTHMETERSTATUSNAME" text, "SPREVMNTHMETERSTATUS" text, "PREVBILLNO" text,
    "SREADINGDATE" text, "PREVREADINGDATE" text, "ACTUALREADINGDATE" text, "DUEDATE" text,
    "STARIF" text, "TARIFFCATEGORY" text, "REBATESTARTDATE" text, "REBATEENDDATE" text,
    "GJ_REGISTRATION_DATE" text, "SSUBDIVCODE" text, "SCONSNAME" text, "SCONSADDRESS" text,
    "MTR_SLNO" text, "LASTPAIDDATE" text, "DIVISIONNAME" text, "METERTYPE" text, "INSTSTATUS" text,
    "CT_PT_TYPENAME" text, "CONNECTIONLOCATION" text, "FEEDERTYPE" text, "NO_OF_EMI" text,
    "INSTALLMENT_NOOFEMI" text, "DATEOFSERVICE" timestamp,
    "LOCCODE" integer, "HDNLOCCODE" integer, "ISIMAGEELIGIBLE" integer, "TARIFFCODE" integer,
    "NOOFCONN" integer, "TRIVECTORMETER" integer, "TAXEXCEPT" integer, "BI_DBTFLG" integer,
    "ISOLARREBATE" integer, "IPLOOMREBATE" integer, "ICHARITABLEREBATE" integer,
    "IHANDICAPREBATE" integer, "IIPSETREBATE" integer, "IFREELIGHTREBATE" integer,
    "IMSMEREBATE" integer, "IREBATEID" integer, "ISSOLARROFFTOPAVAIL" integer, "GJ_IS_ELIGIBLE" integer,
    "IVOLTAGECLASS" integer, "PREMETERSTATUS" integer, "TODFLAG" integer, "CT_PT_ID" integer,
    "TMC_TYPE" integer, "SUPPLYVOLTAGEID" integer, "UMTYPE" integer, "MTR_CONNECTED" integer,
    "NOOFDAYSMONTH" integer, "NOOFMONTH" integer, "DTCFAILUREDAYS" integer, "DISS_RECONN_DAYS" integer,
    "INSTALATIONSTATUS" integer, "TCSFLAG" integer, "NOOFLINEAMPLIFIERS" integer,
    "NOOFPASSAMPLIFIERS" integer, "HT_SEASONAL_FLAG" integer, "IS_PERMANENT" integer,
    "BM_TEMPORARYCONN" integer,
    "METERCONSTANT" numeric, "METERCONSTANTSECONDARY" numeric, "DPRESENTREADING" numeric,
    "FINALARREARS" numeric, "ABNORMAL_PER" numeric, "SUBNORMAL_PER" numeric, "IR" numeric,
    "KVAHP" numeric, "DIRREADKVAH" numeric, "RECORDEDPF" numeric, "RECORDEDBMD" numeric,
    "DNETCONSUMPTION" numeric, "ASSESSEDUNITS" numeric, "DRECORDEDCONTRACTDEMANDKVA" numeric,
    "LOADHP" numeric, "LOADKW" numeric, "DDEMANDCUT" numeric, "CONNLDKW" numeric, "CONNLDHP" numeric,
    "AVERAGEUNITS" numeric, "BM_MONTH" numeric, "DL_MONTH" numeric, "MCUNITS" numeric, "LOAD" numeric,
    "AVERAGEPF" numeric, "CONNECTED_LOAD" numeric, "DLADJUSTMENT" numeric, "GJ_BM_MONTH" numeric,
    "GJ_DL_MONTH" numeric, "GJ_ENTITLEMENT_UNITS" numeric, "REVISED_TARIFF_DIFF" numeric,
    "GJ_AVGUNITS" numeric, "CCBCREDITADJ" numeric, "OTHERS" numeric, "PROMPTPAYMENT" numeric,
    "DSUNDRYCHARGES" numeric, "DVIGILANCECHARGES" numeric, "DDANDRFEECHARGES" numeric,
    "DDISPUTECHARGES" numeric, "ARREARS" numeric, "DARREARSTAX" numeric,
    "DOLDARREARSTAXINTEREST" numeric, "DOLDARREARSTAX" numeric, "MD_CGST" numeric, "MD_SGST" numeric,
    "INTONDEP" numeric, "INTEREST" numeric, "ASD" numeric, "METERRENT" numeric,
    "LASTPAIDAMOUNT" numeric, "LASTROUNDOFFAMNT" numeric, "LOADFACTOR" numeric, "NOOFDAYS" numeric,
    "DTC_CAPACITY" numeric, "LASTCURRBILLAMT" numeric, "INSTALLMENTAMT" numeric,
    "CHECKBOUNCEAMOUNT" numeric, "ORIGINALDLADJUSTMENT" numeric, "DTCFAILUREBM" numeric,
    "DISS_RECONN_BM" numeric, "DCONTRACTDEMANDKVA" numeric, "ADDITIONAL_UNITS_KW" numeric,
    "ADDITIONAL_UNITS_KVAH" numeric, "MTRTEST_UNITS" numeric, "MTRTEST_AVG_UNITS" numeric,
    "DCONTRACTDEMANDKVA85PER" numeric, "TODIRMORNINGPEAK" numeric, "TODIRNORMALPEAK" numeric,
    "TODIRONPEAK" numeric, "TODIROFFPEAK" numeric, "TODFRMORNINGPEAK" numeric,
    "TODFRNORMALPEAK" numeric, "TODFRONPEAK" numeric, "TODFROFFPEAK" numeric,
    "TODIRNORMALPEAK1" numeric, "TODIRONPEAK1" numeric, "TODIROFFPEAK1" numeric,
    "TARIFF_DIFF_AMNT" numeric, "EMI_AMOUNT" numeric, "BALANCE_EMI" numeric
);

-- The bill tables SaveDetails writes.
CREATE TABLE "TBLLEDGER" (
    "BO_ACCOUNTID" text, "BO_RRNO" text, "BO_NUM_CONN" integer, "BO_PRVS_READINGDATE" date,
    "BO_MRCODE" text, "BO_TARIFF_CODE" integer, "BO_BILLNO" text, "BO_BILLDATE" timestamp,
    "BO_METERSTATUS" text, "BO_IR" numeric, "BO_IR_KVAH" numeric, "BO_FR" numeric,
    "BO_FR_KVAH" numeric, "BO_RECORDEDPF" numeric, "BO_RECORDEDBMD" numeric, "BO_BM" numeric,
    "BO_MTR_CONST" numeric, "BO_MCUNITS" numeric, "BO_TOT_UNITS" numeric, "BO_FC" numeric,
    "BO_EC" numeric, "BO_FAC" numeric, "BO_INTEREST" numeric, "BO_MDPEN" numeric, "BO_PFPEN" numeric,
    "BO_TAX" numeric, "BO_ARREARS" numeric, "BO_DL_ADJ" numeric, "BO_OTHER_CHARGE" numeric,
    "BO_SUNDRY" numeric, "BO_BBC" numeric, "BO_VIGILANCE" numeric, "BO_DR_FEES" numeric,
    "BO_GOK_AMT" numeric, "BO_OFFICE_LIGHT_ADJ" numeric, "BO_SOLAR_AMT" numeric,
    "BO_PLOOM_AMT" numeric, "BO_HANDICAP_AMT" numeric, "BO_FREELIGHT_AMT" numeric,
    "BO_IPSET_AMT" numeric, "BO_CHARITABLE_AMT" numeric, "BO_NETAMNT" numeric,
    "BO_CUR_BILLAMNT" numeric, "BO_ROUNDOFF_AMOUNT" numeric, "BO_DUEDATE" date,
    "BO_ENTRYDATE" timestamp, "BO_LOCODE" text, "BO_LAT" numeric, "BO_LONG" numeric,
    "BO_ACTUAL_SPOT_SLNO" text, "BO_ABNORMAL_SUBNORMAL" text, "BO_MTR_OBSERV" text,
    "BO_READINGDATE" date, "BO_RECORDED_CONTRATC_KVA" numeric, "BO_IMEINO" text,
    "BO_CREDIT_ADJ" numeric, "BO_ARREARS_TAX" numeric, "BO_ARREARS_TAX_INTEREST" numeric,
    "BO_OLD_ARREARS_INTEREST" numeric, "BO_OLD_ARREARS_TAX_INTEREST" numeric,
    "BO_ACTUAL_READING_DATE" date, "BO_APPVERSION" text, "BO_TARIFF_REVISED_AMNT" numeric,
    "BO_SLOW_FAST_RECORD_PERC" numeric, "BO_SLOW_FAST_ASSESED_UNITS" numeric,
    "BO_READING_TYPE" integer, "BO_HT_FCEC" text, "BO_PROMPT_PAY" numeric, "BO_IOD_CHARGE" numeric,
    "BO_MSME_AMT" numeric, "BO_UPDATE_DATE" date, "BO_AVG_CONS" numeric, "BO_RURAL_REBATE_AMT" numeric,
    "BO_GJ_SUBSIDY" numeric, "BO_OLD_INTEREST_DUP" numeric, "BO_TMC_CHARGE" numeric,
    "BO_CT_PT_CHARGE" numeric, "BO_NO_OF_LAMPS" integer, "BO_NO_OF_POLES" integer,
    "BO_EXCESS_ENERGYCHARGES" numeric, "BO_EXCESS_DEMANDCHARGES" numeric, "BO_VOILATION_UNITS" numeric,
    "BO_NO_OF_DAYS" numeric, "BO_ADDITIONAL_KVAH" numeric, "BO_TCS_AMOUNT" numeric,
    "BO_POLE_AMT" numeric, "BO_INSTALLMENT_AMT" numeric, "BO_TOT_LINE_AMPLIFIERS" integer,
    "BO_TOT_PASS_AMPLIFIERS" integer, "BO_LINE_AMPLIFIER_AMT" numeric, "BO_PASS_AMPLIFIER_AMT" numeric,
    "BO_CURR_MON_TDS" numeric, "BO_ARREAR_TDS" numeric, "BO_DECLARED_TDS" numeric,
    "BO_BALANCE_TDS" numeric
);

CREATE TABLE "TBLLEDGER_HTREADINGS" (
    "BOH_ACCOUNT_ID" text, "BOH_BILLNO" text, "BOH_READINGDATE" date, "BOH_RR_NO" text,
    "BOH_MRNG_CAPTIVE" numeric, "BOH_MRNG_NONCAPTIVE" numeric, "BOH_NORMAL_CAPTIVE" numeric,
    "BOH_NORMAL_NONCAPTIVE" numeric, "BOH_ON_CAPTIVE" numeric, "BOH_ON_NONCAPTIVE" numeric,
    "BOH_OFF_CAPTIVE" numeric, "BOH_OFF_NONCAPTIVE" numeric, "BOH_MRNG_OA_BLOCKPERIOD" numeric,
    "BOH_MRNG_OA_SCHEDULED" numeric, "BOH_MRNG_OA_CONSUMED" numeric,
    "BOH_NORMAL_OA_BLOCKPERIOD" numeric, "BOH_NORMAL_OA_SCHEDULED" numeric,
    "BOH_NORMAL_OA_CONSUMED" numeric, "BOH_ON_OA_BLOCKPERIOD" numeric, "BOH_ON_OA_SCHEDULED" numeric,
    "BOH_ON_OA_CONSUMED" numeric, "BOH_OFF_OA_BLOCKPERIOD" numeric, "BOH_OFF_OA_SCHEDULED" numeric,
    "BOH_OFF_OA_CONSUMED" numeric, "BOH_MRNG_CONSUMP" numeric, "BOH_NORMAL_CONSUMP" numeric,
    "BOH_ON_CONSUMP" numeric, "BOH_OFF_CONSUMP" numeric
);

CREATE TABLE "TBLLEDGER_TOD_READINGS" (
    "LT_ACCOUNT_ID" text, "LT_LOC_CODE" text, "LT_BO_BILLNO" text, "LT_READING_DATE" date,
    "LT_TOD_ZERO_IR" numeric, "LT_TOD_ZERO_FR" numeric, "LT_TOD_ONE_IR" numeric,
    "LT_TOD_ONE_FR" numeric, "LT_TOD_TWO_IR" numeric, "LT_TOD_TWO_FR" numeric,
    "LT_TOD_THREE_IR" numeric, "LT_TOD_THREE_FR" numeric, "LT_TOD_ZERO_UNITS" numeric,
    "LT_TOD_ONE_UNITS" numeric, "LT_TOD_TWO_UNITS" numeric, "LT_TOD_THREE_UNITS" numeric,
    "LT_TOD_CHARGES" numeric, "LT_TOD_ZERO_MD" numeric, "LT_TOD_ONE_MD" numeric,
    "LT_TOD_TWO_MD" numeric, "LT_TOD_THREE_MD" numeric
);

CREATE TABLE "TBLLEDGER_SRTP_READINGS" (
    "LS_ACCOUNT_ID" text, "LS_LOC_CODE" text, "LS_BO_BILLNO" text, "LS_READING_DATE" date,
    "LS_EXPORT_IR" numeric, "LS_EXPORT_FR" numeric, "LS_METER_CONST" numeric, "LS_CONSUMPTION" numeric,
    "LS_EXPORT_IR_KVAH" numeric, "LS_EXPORT_FR_KVAH" numeric
);

CREATE TABLE "TBLLEDGER_OTHER_CHARGES" (
    "LOC_ACCOUNT_ID" text, "LOC_LOC_CODE" text, "LOC_BILLNO" text, "LOC_READING_DATE" date,
    "LOC_CAPTIVE_ENERGY" numeric, "LOC_NONCAPTIVE_ENERGY" numeric, "LOC_TOTAL_WHEELING_ENERGY" numeric,
    "LOC_CROSS_SUBSIDY_CHARGES" numeric, "LOC_ADD_SURCHARGES" numeric, "LOC_WHEELING_TAX" numeric,
    "LOC_EC_WHEELING_OA_CONSUM_CHARGES" numeric, "LOC_SUB_MTR_CONSUMP" numeric,
    "LOC_ADD_ENERGY_PROC_AMT" numeric, "LOC_PAYABLE_FOR_CONSUMER" numeric,
    "LOC_VOLATGE_REBATE" numeric, "LOC_EC_SRTPV_CONSUM_CHARGES" numeric, "LOC_V_COLLECTID" text
);

CREATE TABLE "TBLLEDGER_SECONDARY_READINGS" (
    "LSR_ACCOUNT_ID" text, "LSR_BILLNO" text, "LSR_IR" numeric, "LSR_FR" numeric,
    "LSR_CONSTANT" numeric, "LSR_UNITS" numeric
);

CREATE TABLE "TBLBILLINGSLABDETAILS" (
    "ACCOUNTID" text, "BILLNO" text, "TYPE" integer, "UNIT" numeric, "RATE" numeric, "AMOUNT" numeric,
    "REFID" integer, "SEQUENCE" integer, "RDNGDATE" date, "CALCTYPE" integer
);

CREATE TABLE "GJSUBSIDYDETAILS" (
    "ACCOUNTID" text, "READINGDATE" date, "FCAMOUNT" numeric, "ECAMOUNT" numeric, "TAXAMOUNT" numeric,
    "FACAMOUNT" numeric, "ENTRYDATE" timestamp, "BM" numeric, "BILLAMOUNT" numeric,
    "GJ_SUBSIDY" numeric, "GJ_SUBSIDY_UNITS" numeric, "CHARGABLE_UNITS" numeric,
    "CONSUMPTION_CHARGES" numeric, "FY_AVERAGE_UNITS" numeric, "ENTITLEMENT_UNITS" numeric,
    "BILLNO" text
);

CREATE TABLE "BILLING_LAMP_DETAILS" (
    "ACCOUNT_ID" text, "BILLNO" text, "READING_DATE" date, "NO_OF_LAMPS" numeric, "RATE" numeric,
    "LAMP_TYPE" integer, "SEQUENCE" integer
);

CREATE TABLE "TBLWEBBILLINGDETAILS" (
    "WB_ACCOUNTID" text, "WB_BILLNO" text, "WB_LOC_CODE" text, "WB_ENTRY_AUTH" text
);

-- ============================================================================================
-- Support tables: consumers' billing data, meter statuses, bill labels, history, error log
-- ============================================================================================
-- The consumers' billing data, one row per account, columns named as
-- billgeneration_fetchaccountdetails returns them. Dates are ISO text (YYYY-MM-DD). Each fetch
-- works out bi_reading_date (the date asked for), c_15days_flag (previous reading under 15 days
-- before it) and obp_actual_rd_date (the previous reading date when empty).
CREATE TABLE "CONSUMER_BILLING_DATA" (
    bi_accountid text PRIMARY KEY,
    bi_loccode integer NOT NULL, bi_tariffcode integer NOT NULL, bi_tariff text NOT NULL,
    tariff_category text NOT NULL,
    bi_prvs_readingdate text NOT NULL, bi_reading_date text, obp_actual_rd_date text, due_date text,
    bi_rebatestartdate text, bi_rebateenddate text, registration_date text, lastpaid_date text,
    rm_dateofservice date NOT NULL DEFAULT '2000-01-01',
    bi_rrno text, bi_cons_name text, bi_address text, bi_mrcode text, bi_mtr_slno text, sd_name text,
    dv_name text, bo_meterstatus text, prevs_bill_no text, billno text, gvt_pvt text, pan_no text,
    meter_type text, inst_status text, ctpt_type text, location_type text, feeder_type text,
    tariff_difnoemi text, installment_noofemi text,
    instalation_status integer NOT NULL DEFAULT 3, bi_num_conn integer NOT NULL DEFAULT 1,
    bi_meterconst numeric NOT NULL DEFAULT 1, bm_month numeric NOT NULL DEFAULT 1,
    c_15days_flag integer NOT NULL DEFAULT 0, bi_todflg integer NOT NULL DEFAULT 0,
    open_acces_flag integer NOT NULL DEFAULT 0, bo_meterstatus_id integer NOT NULL DEFAULT 0,
    tcs_flag integer NOT NULL DEFAULT 0, two_mtr_flag integer NOT NULL DEFAULT 0,
    bi_mtr_xchng_flag integer NOT NULL DEFAULT 0, bi_prev_meter_status integer NOT NULL DEFAULT 0,
    dtc_fail_flag integer NOT NULL DEFAULT 0, is_eligible integer NOT NULL DEFAULT 0,
    bi_meterconst_sec integer NOT NULL DEFAULT 0, bi_ploom_rebate integer NOT NULL DEFAULT 0,
    bi_solar_rebate integer NOT NULL DEFAULT 0, bi_trivector_flag integer NOT NULL DEFAULT 0,
    bi_taxexcept integer NOT NULL DEFAULT 0, bi_dbtflg integer NOT NULL DEFAULT 0,
    bi_rebate_id integer NOT NULL DEFAULT 0, bi_ipset_rebate integer NOT NULL DEFAULT 0,
    bi_charitable_rebate integer NOT NULL DEFAULT 0, bi_handicap_rebate integer NOT NULL DEFAULT 0,
    bi_freelight_rebate integer NOT NULL DEFAULT 0, bi_msme_rebate integer NOT NULL DEFAULT 0,
    voltage_class integer NOT NULL DEFAULT 0, bi_asdamount numeric NOT NULL DEFAULT 0,
    is_srftp integer NOT NULL DEFAULT 0, recflag integer NOT NULL DEFAULT 0,
    ct_pt_type integer NOT NULL DEFAULT 0, tmc_type integer NOT NULL DEFAULT 0,
    tmc_supply_voltage_id integer NOT NULL DEFAULT 0, noofdays integer NOT NULL DEFAULT 0,
    um_type integer NOT NULL DEFAULT 0, mtr_connected integer NOT NULL DEFAULT 0,
    total_month_days integer NOT NULL DEFAULT 0, total_months integer NOT NULL DEFAULT 0,
    c_dtc_failure_days integer NOT NULL DEFAULT 0, diss_reconn_days integer NOT NULL DEFAULT 0,
    no_poles integer NOT NULL DEFAULT 0, no_line_amp integer NOT NULL DEFAULT 0,
    no_pass_amp integer NOT NULL DEFAULT 0, seasonal_ht_falg integer NOT NULL DEFAULT 0,
    bi_ir numeric NOT NULL DEFAULT 0, bi_readkvah numeric NOT NULL DEFAULT 0,
    bo_recordedbmd numeric NOT NULL DEFAULT 0, sub_normal_per numeric NOT NULL DEFAULT 0,
    abnormal_per numeric NOT NULL DEFAULT 0, bi_interest numeric NOT NULL DEFAULT 0,
    bi_mcunits numeric NOT NULL DEFAULT 0, bi_avg_pf numeric NOT NULL DEFAULT 0,
    bi_credit_adj numeric NOT NULL DEFAULT 0, bi_conn_load numeric NOT NULL DEFAULT 0,
    bi_sanction_load numeric NOT NULL DEFAULT 0, bi_others numeric NOT NULL DEFAULT 0,
    bi_arrears numeric NOT NULL DEFAULT 0, bi_sanction_load_hp numeric NOT NULL DEFAULT 0,
    bi_sanction_loadkw numeric NOT NULL DEFAULT 0, bi_connldhp numeric NOT NULL DEFAULT 0,
    bi_connldkw numeric NOT NULL DEFAULT 0, bi_dl_adj numeric NOT NULL DEFAULT 0,
    bi_averagecons numeric NOT NULL DEFAULT 0, bi_iod_chg numeric NOT NULL DEFAULT 0,
    contract_demand numeric NOT NULL DEFAULT 0, demand_cut numeric NOT NULL DEFAULT 0,
    bi_arrears_tax numeric NOT NULL DEFAULT 0, bi_arrears_tax_interest numeric NOT NULL DEFAULT 0,
    bi_vigilance_chg numeric NOT NULL DEFAULT 0, bi_sundry_chg numeric NOT NULL DEFAULT 0,
    bi_dispute_chg numeric NOT NULL DEFAULT 0, bi_dandr_chg numeric NOT NULL DEFAULT 0,
    old_arrears_int numeric NOT NULL DEFAULT 0, old_arrears_tax_int numeric NOT NULL DEFAULT 0,
    exp_ir numeric NOT NULL DEFAULT 0, exp_fr numeric NOT NULL DEFAULT 0,
    exp_ir_kvah numeric NOT NULL DEFAULT 0, exp_fr_kvah numeric NOT NULL DEFAULT 0,
    rev_tariff_diff numeric NOT NULL DEFAULT 0, promptpay numeric NOT NULL DEFAULT 0,
    dl_month numeric NOT NULL DEFAULT 0, cgst_amnt numeric NOT NULL DEFAULT 0,
    sgst_amnt numeric NOT NULL DEFAULT 0, finan_avgunits numeric NOT NULL DEFAULT 0,
    entitlement_units numeric NOT NULL DEFAULT 0, bm_gj numeric NOT NULL DEFAULT 0,
    dl_month_gj numeric NOT NULL DEFAULT 0, meter_rent numeric NOT NULL DEFAULT 0,
    lastpaid_amount numeric NOT NULL DEFAULT 0, roundoff_amount numeric NOT NULL DEFAULT 0,
    load_factor numeric NOT NULL DEFAULT 0, bo_readkvah2 numeric NOT NULL DEFAULT 0,
    bo_readkvah3 numeric NOT NULL DEFAULT 0, bo_readkvah4 numeric NOT NULL DEFAULT 0,
    bo_readkvah5 numeric NOT NULL DEFAULT 0, bi_readkvah2 numeric NOT NULL DEFAULT 0,
    bi_readkvah3 numeric NOT NULL DEFAULT 0, bi_readkvah4 numeric NOT NULL DEFAULT 0,
    bi_readkvah5 numeric NOT NULL DEFAULT 0, bi_meterconst2 numeric NOT NULL DEFAULT 0,
    bi_meterconst3 numeric NOT NULL DEFAULT 0, bi_meterconst4 numeric NOT NULL DEFAULT 0,
    bi_meterconst5 numeric NOT NULL DEFAULT 0, dtccapacity numeric NOT NULL DEFAULT 0,
    last_curr_bill_amt numeric NOT NULL DEFAULT 0, ami_amount numeric NOT NULL DEFAULT 0,
    check_bounce numeric NOT NULL DEFAULT 0, dtcfailure_bm numeric NOT NULL DEFAULT 0,
    diss_conn_bm numeric NOT NULL DEFAULT 0, additional_units_kw numeric NOT NULL DEFAULT 0,
    additional_units_kvah numeric NOT NULL DEFAULT 0, stest_units numeric NOT NULL DEFAULT 0,
    stest_avg_units numeric NOT NULL DEFAULT 0, tariff_difamount numeric NOT NULL DEFAULT 0,
    tariff_difemiamount numeric NOT NULL DEFAULT 0, balance_emi numeric NOT NULL DEFAULT 0,
    tod_mrng numeric NOT NULL DEFAULT 0, tod_normal numeric NOT NULL DEFAULT 0,
    tod_on numeric NOT NULL DEFAULT 0, tod_off numeric NOT NULL DEFAULT 0,
    bo_tod_mrng numeric NOT NULL DEFAULT 0, bo_tod_normal numeric NOT NULL DEFAULT 0,
    bo_tod_on numeric NOT NULL DEFAULT 0, bo_tod_off numeric NOT NULL DEFAULT 0
);

-- Meter statuses: the METER_STATUS texts of the spreadsheet and their ids.
CREATE TABLE "METER_STATUS_MASTER" (
    "MS_ID" integer PRIMARY KEY,
    "METER_STATUS" text NOT NULL,
    "CAPTURE_FLAG" integer NOT NULL DEFAULT 0
);
INSERT INTO "METER_STATUS_MASTER" VALUES
    (1, 'IDF', 1), (2, 'CHANGE MTR', 0), (3, 'OK', 0), (5, 'DIAL OVER', 0), (7, 'TEST KUTR', 0),
    (15, 'DC', 1), (28, 'MNR', 0), (34, 'PROV', 1), (35, 'MTR BURNT', 0),
    (36, 'OK (Disconnected)', 0), (37, 'OK (DTC Failure)', 0);

-- Captions printed on the bill, by the names PdfGenerator looks for.
CREATE TABLE "BILL_LABELS" (
    "NAME" text PRIMARY KEY,
    "PARAM_NAME" text NOT NULL
);
INSERT INTO "BILL_LABELS" VALUES
    ('AccountId', 'Account ID'), ('RRNo', 'RR No'), ('Tariff', 'Tariff'),
    ('MeterStatus', 'Meter Status'), ('Interest', 'Interest'), ('Arrears', 'Arrears'),
    ('Net Payable Amount', 'Net Payable Amount'), ('Current Demand Payable', 'Current Demand Payable'),
    ('Present Reading', 'Present Reading'), ('Meter Constant', 'Meter Constant'),
    ('Credits/Adjustment', 'Credits/Adjustment');

-- One row per error report of a file.
CREATE TABLE "BULKBILLING_HISTORY" (
    "BBH_ID" serial PRIMARY KEY,
    "BBH_LOCCODE" integer,
    "BBH_ERROR_STATUS" integer,
    "BBH_ERROR_FILE_PATH" text,
    "BBH_CRBY" integer,
    "BBH_FILEID" integer,
    "BBH_ERRORMSG" text,
    "BBH_ACCOUNTID" text,
    "BBH_CREATED_DATE" timestamp NOT NULL DEFAULT now()
);

-- The database half of clsErrorLog.
CREATE TABLE "ERRORLOG" (
    "ID" serial PRIMARY KEY,
    "PAGENAME" text,
    "FUNNAME" text,
    "ERRLOG" text,
    "ERRTYPE" text,
    "STACKTRACE" text,
    "LOGDATE" timestamp NOT NULL DEFAULT now()
);

-- ============================================================================================
-- Functions, with the names and argument names the C# gives them
-- ============================================================================================
-- The queue: files not yet processed and not running.
CREATE FUNCTION bulkfilegen_console_getpathename()
RETURNS TABLE(fpath text, "FILEID" integer, filename text, loccodes text, userid integer) AS $$
    SELECT "FILE_PATH", "ID", "FILE_NAME", "LOCCODE"::text, "CREATED_BY"
      FROM "BULKBILLGENERATION_FILEUPLOAD"
     WHERE "END_TIME" IS NULL AND "IS_RUNNING" = 0
     ORDER BY "ID";
$$ LANGUAGE sql;

-- The meter-status master, id first and text second.
CREATE FUNCTION sp_fetchmeterstatus_det()
RETURNS TABLE(ms_id integer, meter_status text) AS $$
    SELECT "MS_ID", "METER_STATUS" FROM "METER_STATUS_MASTER" ORDER BY "MS_ID";
$$ LANGUAGE sql;

-- Live (3) and DC_NP (4) installations go on; any other, or an unknown account, is refused.
CREATE FUNCTION sp_installtion_status(accountid text, rrno text, locationcode text,
                                      OUT "sStatus" text, OUT "sMessage" text) AS $$
    SELECT COALESCE(MAX(instalation_status), 0)::text,
           CASE WHEN MAX(instalation_status) IS NULL THEN 'Consumer ID ' || accountid || ' does not exists'
                WHEN MAX(instalation_status) IN (3, 4) THEN ''
                ELSE 'Consumer ID ' || accountid || ' is not in a billable installation status' END
      FROM "CONSUMER_BILLING_DATA" WHERE bi_accountid = accountid;
$$ LANGUAGE sql;

CREATE FUNCTION sp_checkaccountdet(accountid text, rrno text, locationcode text, reading_date text,
                                   OUT "sStatus" text, OUT "sMessage" text) AS $$
    SELECT CASE WHEN COUNT(*) > 0 THEN '1' ELSE '0' END,
           CASE WHEN COUNT(*) > 0 THEN '' ELSE 'Consumer ID ' || accountid || ' does not exists' END
      FROM "CONSUMER_BILLING_DATA" WHERE bi_accountid = accountid;
$$ LANGUAGE sql;

-- The account's billing data for the reading date asked for.
CREATE FUNCTION billgeneration_fetchaccountdetails("sAccountId" text, rrno text, locationcode text,
                                                   in_reading_date text)
RETURNS SETOF "CONSUMER_BILLING_DATA" AS $$
    SELECT (jsonb_populate_record(c, jsonb_build_object(
               'bi_reading_date', to_char(in_reading_date::date, 'YYYY-MM-DD'),
               'c_15days_flag', (in_reading_date::date - c.bi_prvs_readingdate::date < 15)::integer,
               'obp_actual_rd_date', COALESCE(c.obp_actual_rd_date, c.bi_prvs_readingdate)))).*
      FROM "CONSUMER_BILLING_DATA" c
     WHERE c.bi_accountid = "sAccountId";
$$ LANGUAGE sql;

CREATE FUNCTION sp_check_xml_billdata(accountid text, readingdate text, role_id integer,
                                      OUT "sStatus" text, OUT "sMessage" text) AS $$
    SELECT '1'::text, ''::text;
$$ LANGUAGE sql;

CREATE FUNCTION proc_update_miscellanious_demand(account_id text, rr_no text, bill_no text, loc_code integer)
RETURNS void AS $$
$$ LANGUAGE sql;

-- Counts the row of one consumer under its kind on the file's queue row.
CREATE FUNCTION bulkbilling_updatebilledstatuscount(accountid text, fieldid integer, validationtype text,
                                                    loccode integer, OUT status text) AS $$
    UPDATE "BULKBILLGENERATION_FILEUPLOAD"
       SET "SUCCESS_VALIDATION" = "SUCCESS_VALIDATION" + (validationtype = 'SUCCESSVALIDATION')::integer,
           "FAILURE_VALIDATION" = "FAILURE_VALIDATION" + (validationtype = 'FAILUREVALIDATION')::integer,
           "SUCCESS_BILLING" = "SUCCESS_BILLING" + (validationtype = 'SUCCESSBILLING')::integer,
           "FAILURE_BILLING" = "FAILURE_BILLING" + (validationtype = 'FAILUREBILLING')::integer
     WHERE "ID" = fieldid;
    SELECT 'Success'::text;
$$ LANGUAGE sql;

-- Stores one row per element of the JSON array, each key upper-cased to its column.
CREATE FUNCTION insert_bulkfile_billing_details(json_data text, crby integer, srbd_id integer)
RETURNS TABLE(status text) AS $$
    INSERT INTO "BULKFILE_BILLING_DETAILS"
    SELECT (jsonb_populate_record(NULL::"BULKFILE_BILLING_DETAILS",
               (SELECT jsonb_object_agg(upper(k), v) FROM jsonb_each(e) AS kv(k, v))
               || jsonb_build_object('STARIF', e->'sTariff', 'TARIFF_DIFF_AMNT', e->'tariffDiffAmount',
                                     'EMI_AMOUNT', e->'tariffDiffEMIAmount', 'NO_OF_EMI', e->'tariffnoofEMI',
                                     'REF_ID', srbd_id, 'CRBY', crby, 'BILLINGSTATUS', 0))).*
      FROM jsonb_array_elements(json_data::jsonb) AS a(e);
    SELECT 'Success'::text;
$$ LANGUAGE sql;

-- The stored rows of the file not yet billed.
CREATE FUNCTION bulkfilegen_getunbilledinstallation(id integer, loccode integer)
RETURNS SETOF "BULKFILE_BILLING_DETAILS" AS $$
    SELECT * FROM "BULKFILE_BILLING_DETAILS" WHERE "REF_ID" = id AND COALESCE("BILLINGSTATUS", 0) = 0;
$$ LANGUAGE sql;

-- -1 when the ledger already holds a bill of the account for the reading date.
CREATE FUNCTION sp_check_duplicates(accountid text, reading_date text,
                                    OUT "sStatus" integer, OUT "sMessage" text) AS $$
    SELECT CASE WHEN COUNT(*) > 0 THEN -1 ELSE 0 END,
           CASE WHEN COUNT(*) > 0 THEN 'Bill already generated' ELSE '' END
      FROM "TBLLEDGER" WHERE "BO_ACCOUNTID" = accountid AND "BO_READINGDATE" = reading_date::date;
$$ LANGUAGE sql;

CREATE FUNCTION bulk_bill_update_file_status(mrcode integer, readingday text,
                                             OUT status text, OUT message text) AS $$
    SELECT '1'::text, 'Success'::text;
$$ LANGUAGE sql;

CREATE FUNCTION billgeneration_check_imgcapture(meterstatus integer)
RETURNS TABLE(capture_flag integer) AS $$
    SELECT "CAPTURE_FLAG" FROM "METER_STATUS_MASTER" WHERE "MS_ID" = meterstatus;
$$ LANGUAGE sql;

CREATE FUNCTION billgeneration_fetch_parameters()
RETURNS TABLE(name text, param_name text) AS $$
    SELECT "NAME", "PARAM_NAME" FROM "BILL_LABELS";
$$ LANGUAGE sql;

CREATE FUNCTION bulkbilling_updatebilledhistory(bbh_loccode integer, bbh_error_status integer,
                                                bbh_error_file_path text, crby integer, fileid integer,
                                                errormsg text, accountid text, OUT status text) AS $$
    INSERT INTO "BULKBILLING_HISTORY" ("BBH_LOCCODE", "BBH_ERROR_STATUS", "BBH_ERROR_FILE_PATH", "BBH_CRBY",
                                       "BBH_FILEID", "BBH_ERRORMSG", "BBH_ACCOUNTID")
    VALUES (bbh_loccode, bbh_error_status, bbh_error_file_path, crby, fileid, errormsg, accountid);
    SELECT 'Success'::text;
$$ LANGUAGE sql;

CREATE FUNCTION sp_insert_errlog(pagename text, funname text, errlog text, errtype text, stacktrace text)
RETURNS void AS $$
    INSERT INTO "ERRORLOG" ("PAGENAME", "FUNNAME", "ERRLOG", "ERRTYPE", "STACKTRACE")
    VALUES (pagename, funname, errlog, errtype, stacktrace);
$$ LANGUAGE sql;

-- Sets a file's status and message (the console does not call it).
CREATE FUNCTION bulkfilegen_updatestatus(message text, id integer, statusid integer, loccode integer,
                                         OUT msgcode text, OUT msg text) AS $$
    UPDATE "BULKBILLGENERATION_FILEUPLOAD" SET "STATUS" = statusid, "MESSAGE" = message WHERE "ID" = id;
    SELECT '1'::text, 'Success'::text;
$$ LANGUAGE sql;

-- Rates: units, energy, fixed and demand charges
-- EC: energy charge per unit on monthly unit slabs (slab bounds times the billed months and
-- connections). FC: LT fixed charge per kW per month on kW slabs. DEMAND: HT demand charge per
-- kVA per month. CABLETV_*: cable TV charge per pole / amplifier per month. EED_FACTOR and
-- EEC_FACTOR: multiples of the fixed-charge rate and of the last energy rate for excess demand
-- and excess energy.
INSERT INTO "TARIFF_RATES" ("TARIFF_CODE", "CHARGE_TYPE", "SLAB_FROM", "SLAB_TO", "RATE") VALUES
    (21, 'EC', 0, 100, 4.00), (21, 'EC', 100, 200, 5.50), (21, 'EC', 200, NULL, 7.00),
    (21, 'FC', 0, 1, 60), (21, 'FC', 1, NULL, 80),
    (31, 'EC', 0, 50, 6.00), (31, 'EC', 50, NULL, 8.00),
    (31, 'FC', 0, NULL, 100),
    (51, 'EC', 0, NULL, 6.50),
    (51, 'DEMAND', 0, NULL, 250),
    (332, 'EC', 0, NULL, 5.00),
    (0, 'CABLETV_POLE', 0, NULL, 10), (0, 'CABLETV_LINEAMP', 0, NULL, 25), (0, 'CABLETV_PASSAMP', 0, NULL, 15),
    (0, 'EED_FACTOR', 0, NULL, 2), (0, 'EEC_FACTOR', 0, NULL, 1);

-- Rates: FAC, TOD, power factor, demand penalty, tax, electricity duty
-- FAC per billed unit (client 100) and FAC_CONN per connection and billed month (other
-- clients), by reading date; TOD_* per unit of each time slot; PF_LIMIT, and PF_PENALTY per unit
-- for each 0.01 of PF below it; BMD_PENALTY per kVA (HT) or kW (LT) of demand above the limit
-- and month; TAX percent of the energy charge (client 100); ED per unit, monthly slabs.
INSERT INTO "TARIFF_RATES" ("TARIFF_CODE", "CHARGE_TYPE", "SLAB_FROM", "SLAB_TO", "RATE", "EFFECTIVE_FROM", "EFFECTIVE_TO") VALUES
    (0, 'FAC', 0, NULL, 0.25, '2000-01-01', '2024-03-31'),
    (0, 'FAC', 0, NULL, 0.35, '2024-04-01', NULL),
    (0, 'FAC_CONN', 0, NULL, 20, '2000-01-01', '2024-03-31'),
    (0, 'FAC_CONN', 0, NULL, 25, '2024-04-01', NULL),
    (31, 'TOD_MORNING', 0, NULL, 7.80, '2000-01-01', NULL),
    (31, 'TOD_NORMAL', 0, NULL, 6.50, '2000-01-01', NULL),
    (31, 'TOD_ON', 0, NULL, 7.80, '2000-01-01', NULL),
    (31, 'TOD_OFF', 0, NULL, 5.20, '2000-01-01', NULL),
    (51, 'TOD_MORNING', 0, NULL, 8.40, '2000-01-01', NULL),
    (51, 'TOD_NORMAL', 0, NULL, 7.00, '2000-01-01', NULL),
    (51, 'TOD_ON', 0, NULL, 8.40, '2000-01-01', NULL),
    (51, 'TOD_OFF', 0, NULL, 5.60, '2000-01-01', NULL),
    (0, 'PF_LIMIT', 0, NULL, 0.90, '2000-01-01', NULL),
    (0, 'PF_PENALTY', 0, NULL, 0.02, '2000-01-01', NULL),
    (0, 'BMD_PENALTY', 0, NULL, 100, '2000-01-01', NULL),
    (51, 'BMD_PENALTY', 0, NULL, 350, '2000-01-01', NULL),
    (0, 'TAX', 0, NULL, 5, '2000-01-01', NULL),
    (21, 'ED', 0, 100, 0.10, '2000-01-01', NULL),
    (21, 'ED', 100, NULL, 0.20, '2000-01-01', NULL),
    (31, 'ED', 0, NULL, 0.30, '2000-01-01', NULL),
    (51, 'ED', 0, NULL, 0.40, '2000-01-01', NULL);

-- Rates: rebates, credits, subsidy, surcharge, TMC, CT/PT
-- REBATE_<id>: rebate per unit; ids 1 power loom, 2 charitable, 3 solar, 4 handicap, 5 IP set,
-- 6 free light, 12 MSME; HT accounts pass their supply-voltage class in kV (33, 66).
-- RURAL_REBATE per unit and connection; SRFTP per unit of export beyond consumption;
-- CTPT_<CT_PT_ID> and TMC (per kVA of the transformer) per month; surcharges per unit.
-- GOK_SUBSIDY and OFFICE_LIGHT (shares of the charges) have no rows: no agreed tariff has them.
INSERT INTO "TARIFF_RATES" ("TARIFF_CODE", "CHARGE_TYPE", "RATE") VALUES
    (0, 'REBATE_1', 1.25), (0, 'REBATE_2', 0.50), (0, 'REBATE_3', 0.50), (0, 'REBATE_4', 0.25),
    (0, 'REBATE_5', 0.75), (0, 'REBATE_6', 1.00), (0, 'REBATE_12', 0.30),
    (0, 'REBATE_33', 0.10), (0, 'REBATE_66', 0.20),
    (21, 'RURAL_REBATE', 0.50), (0, 'SRFTP', 3.07),
    (0, 'CTPT_1', 100), (0, 'CTPT_2', 250), (0, 'TMC', 10),
    (51, 'SURCHARGE_CSS', 1.04), (51, 'SURCHARGE_ADDL', 0.90), (51, 'WHEELING_TAX', 0.60), (51, 'SURCHARGE_ENERGY', 0.50);

-- TDS the consumer declares for a month (TDS_MONTH is its first day), one row per account and month.
CREATE TABLE "TDS_DETAILS" (
    "TDS_ID" serial PRIMARY KEY,
    "ACCOUNT_ID" varchar(30) NOT NULL,
    "TDS_MONTH" date NOT NULL,
    "DECLARED_AMOUNT" numeric NOT NULL DEFAULT 0,
    "ACTUAL_AMOUNT" numeric NOT NULL DEFAULT 0,
    "ARREAR_TDS" numeric NOT NULL DEFAULT 0,
    UNIQUE ("ACCOUNT_ID", "TDS_MONTH")
);

CREATE FUNCTION get_tds_amount(account_id text, reading_date date)
RETURNS TABLE(tds_id integer, tds_month text, declared_amount numeric, actual_amount numeric, arrear_tds numeric) AS $$
    SELECT t."TDS_ID", to_char(t."TDS_MONTH", 'YYYY-MM'), t."DECLARED_AMOUNT", t."ACTUAL_AMOUNT", t."ARREAR_TDS"
      FROM "TDS_DETAILS" t
     WHERE t."ACCOUNT_ID" = account_id
       AND t."TDS_MONTH" = date_trunc('month', reading_date)::date;
$$ LANGUAGE sql STABLE;
