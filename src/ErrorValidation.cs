/*
 * Carries one error record as plain string properties: the row, the column name and number, a type
 * and a message.
 */
using System;

namespace ZALDENIX.BULKBILLGENERATION.VALIDATIONCONSOLE
{
    public class ErrorValidation
    {
        public string rowNumber { get; set; }
        public string columnName { get; set; }
        public string columnNumber { get; set; }
        public string Type { get; set; }
        public string message { get; set; }
    }

}
