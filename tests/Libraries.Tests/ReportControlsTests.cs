/*
 * Builds report settings by hand in the shape ReportControls reads. An objects table holds the
 * report row and its parameter rows; link_self points at the report and orders gives display
 * order. A props table hangs rows under an object through link_up. ReportControls is created from
 * such a set, a user and three date strings. It is then asked for its type, title and parameter
 * controls, or given a saved variant. The class code decides whether parameters and variants
 * apply.
 */
using System;
using System.Data;
using System.Globalization;
using System.Threading;
using Allabex.Reports;
using Xunit;

namespace LanvoNo.SmartBudget.Tests
{
    /// <summary>
    /// Report parameters built from the report-settings DataSet the server sends, and saved variants applied to them.
    /// </summary>
    public class ReportControlsTests
    {
        /// <summary>
        /// xUnit runs the constructor before each test, so every test gets the culture on its own
        /// thread.
        /// </summary>
        public ReportControlsTests()
        {
            // The product runs with Russian regional settings: named dates are dd.mm.yyyy.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("ru-RU");
        }

        private static DataSet Settings(string classCode)
        {
            DataSet ds = new DataSet();
            DataTable objects = ds.Tables.Add("objects");
            foreach (string column in new[] { "link", "link_self", "link_state", "class_code", "obj_code", "name", "orders", "users" })
                objects.Columns.Add(column);
            DataTable props = ds.Tables.Add("props");
            foreach (string column in new[] { "link", "link_up", "prop_code", "value" })
                props.Columns.Add(column);
            // users is an object column so that DBNull can be stored apart from a user name.
            props.Columns.Add("users", typeof(object));

            objects.Rows.Add(1, 0, 0, classCode, "REP", "Отчёт об исполнении", 0, null);
            // Display orders 2 and 1 put the executor first in CommonControls even though it is
            // added second.
            objects.Rows.Add(10, 1, 0, "", "SQUERY_NASTR", "Дата отчёта", 2, null);
            objects.Rows.Add(11, 1, 0, "", "SQUERY_NASTR", "Исполнитель", 1, null);
            // The date parameter is a DateBox whose value is a named date that ReportControls
            // resolves.
            props.Rows.Add(100, 10, "SQUERY_NASTR_OBJECT", "DateBox", DBNull.Value);
            props.Rows.Add(101, 10, "SQUERY_NASTR_VALUE", "Конец расч. месяца", DBNull.Value);
            // Only the executor row carries SQUERY_NASTR_SAVE.
            props.Rows.Add(102, 11, "SQUERY_NASTR_SAVE", "1", DBNull.Value);
            props.Rows.Add(103, 11, "SQUERY_NASTR_OBJECT", "TextBox", DBNull.Value);
            props.Rows.Add(104, 11, "SQUERY_NASTR_VALUE", "Иванов", DBNull.Value);
            return ds;
        }

        [Fact]
        public void SqueryControlsComeInDisplayOrderWithNamedDatesResolved()
        {
            // The month-end named date resolves to the last day of the month of the final date
            // argument.
            ReportControls controls = new ReportControls(Settings("SQUERY_CLASS"), "user1", "20240101", "20241231", "20240215");

            ReportCommonControl[] common = (ReportCommonControl[])controls.CommonControls();

            // ReportType is true for the SQUERY class code and false for QUERY, as the last test
            // shows.
            Assert.True(controls.ReportType());
            Assert.Equal("Отчёт об исполнении", controls.Title());
            Assert.Equal(new[] { "Исполнитель", "Дата отчёта" }, Array.ConvertAll(common, c => c.Name()));
            // A leap year's February ends on the 29th.
            Assert.Equal("29.02.2024", common[1].Value);
        }

        [Fact]
        public void OwnersVariantIsAppliedAndLockedForAnotherUser()
        {
            ReportControls controls = new ReportControls(Settings("SQUERY_CLASS"), "user2", "20240101", "20241231", "20240215");
            DataSet variant = new DataSet();
            DataTable rows = variant.Tables.Add("rows");
            foreach (string column in new[] { "link", "link_state", "obj_code", "users" })
                rows.Columns.Add(column);
            DataTable props = variant.Tables.Add("props");
            foreach (string column in new[] { "link", "link_up", "prop_code", "value" })
                props.Columns.Add(column);
            props.Columns.Add("users", typeof(object));
            // A header row plus one row per parameter: link_state 11 ties the setting to executor
            // object 11, and its value prop hangs under row 501 by link_up.
            rows.Rows.Add(500, 0, "SQUERY_USER_VARIANT", "owner");
            rows.Rows.Add(501, 11, "SQUERY_USER_NASTR", "owner");
            props.Rows.Add(600, 501, "SQUERY_NASTR_VALUE", "Петров", "owner");

            // Applied for user2 while the rows belong to owner: the value is taken and the control
            // is locked.
            controls.ApplyVariant(variant, "user2");

            ReportCommonControl executor = ((ReportCommonControl[])controls.CommonControls())[0];
            Assert.Equal("Петров", executor.Value);
            Assert.False(executor.Enabled);
        }

        [Fact]
        public void QueryReportIgnoresVariants()
        {
            ReportControls controls = new ReportControls(Settings("QUERY_CLASS"), "user2", "20240101", "20241231", "20240215");

            // A null variant is passed, and for a QUERY class report this causes no error.
            controls.ApplyVariant(null, "user2");

            Assert.False(controls.ReportType());
            // A QUERY class report builds no common controls from the SQUERY rows.
            Assert.Empty(controls.CommonControls());
        }
    }
}
