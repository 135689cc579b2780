/*
 * Converts domain values to objects usable as ADO.NET parameter values, turning absent or empty
 * values into DBNull.Value so the column receives SQL NULL. Each nullable overload returns DBNull
 * when it has no value and otherwise converts the same way as its non-nullable counterpart.
 */
using System;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Dao.Convertion
{
    public static class DbTypeConvertion
    {
        public static object ToDbType(this Montant montant)
        {
            return montant.Value;
        }
        public static object ToDbType(this Montant? montant)
        {
            if (montant.HasValue)
                return montant.Value.Value;
            else
                return DBNull.Value;
        }
        public static object ToDbType(this Pourcentage pourcentage)
        {
            // Stores the percentage as a fraction, so a Pourcent of 15 becomes 0.15f.
            return pourcentage.Pourcent / 100f;
        }
        public static object ToDbType(this Pourcentage? pourcentage)
        {
            if (pourcentage.HasValue)
                return pourcentage.Value.Pourcent / 100f;
            else
                return DBNull.Value;
        }
        public static object ToDbType(this DateTime date)
        {
            // A DateTime with zero ticks, such as default(DateTime), is treated as no date and
            // written as NULL.
            if (date.Ticks == 0)
                return DBNull.Value;
            else
                return date;
        }
        public static object ToDbType(this DateTime? date)
        {
            if (date.HasValue)
            {
                if (date.Value.Ticks == 0)
                    return DBNull.Value;
                else
                    return date;
            }
            else
                return DBNull.Value;
        }
        public static object ToDbType(this NAS nas)
        {
            return (string)nas;
        }
        public static object ToDbType(this NAS? nas)
        {
            if (nas.HasValue)
                return (string)nas.Value;
            else
                return DBNull.Value;
        }
        /// <summary>
        /// Both null and "" become NULL, so an empty string is never stored.
        /// </summary>
        public static object ToDbType(this String value)
        {
            if (string.IsNullOrEmpty(value))
                return DBNull.Value;

            return value;
        }
    }
}
