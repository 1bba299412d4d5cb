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

-- Rates: units, energy, fixed and demand charges (tariff engine part 1)
-- END rates part 1

-- Rates: FAC, TOD, power factor, demand penalty, tax, electricity duty (tariff engine part 2)
-- END rates part 2

-- Rates: rebates, credits, subsidy, surcharge, TMC, CT/PT (tariff engine part 3)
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
-- END rates part 3
