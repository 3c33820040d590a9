/*
 * Tests GlobalMethodClass's helpers for XML profile files, XML row files and DataSet rows. Profile
 * writes a file with two categories, Login and Backup, that both hold a server element, so every
 * read can be checked for staying inside the named category. Rows writes a NewDataSet file with
 * two Row records for the row helpers. Table builds an in-memory DataSet with three rows for the
 * DataSet helpers. Each test gets its own GUID-named temp folder, made by the constructor and
 * deleted with its contents by Dispose.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using Dorsavan.Global;
using Xunit;

namespace Backend.Tests.Core
{
    public class GlobalMethodXmlTests : IDisposable
    {
        private readonly GlobalMethodClass g = new GlobalMethodClass();
        /// <summary>
        /// c supplies PropNoChange, the marker that makes DataSetDataRowAdd leave a cell empty and
        /// DataSetDataRowUpdate keep a cell's current value, as the tests below show.
        /// </summary>
        private readonly ConstantClass c = new ConstantClass();
        private readonly string root = Path.Combine(Path.GetTempPath(), "core_xml_" + Guid.NewGuid().ToString("N"));

        public GlobalMethodXmlTests() { Directory.CreateDirectory(root); }

        public void Dispose() { if (Directory.Exists(root)) Directory.Delete(root, true); }

        private string Profile()
        {
            string path = Path.Combine(root, "profile.xml");
            // The server elements hold srv under Login and bak under Backup, so a read that strays
            // into the wrong category shows up as the wrong value.
            File.WriteAllText(path, "<Profile>\n\t<Login>\n\t\t<server>srv</server>\n\t\t<user>sa</user>\n\t</Login>\n"
                + "\t<Backup>\n\t\t<server>bak</server>\n\t\t<timeout>30</timeout>\n\t</Backup>\n</Profile>");
            return path;
        }

        private string Rows()
        {
            string path = Path.Combine(root, "rows.xml");
            File.WriteAllText(path, "<NewDataSet>\n\t<Row>\n\t\t<Id>1</Id>\n\t\t<Name>One</Name>\n\t</Row>\n"
                + "\t<Row>\n\t\t<Id>2</Id>\n\t\t<Name>Two</Name>\n\t</Row>\n</NewDataSet>");
            return path;
        }

        [Fact]
        public void ProfileItems_ReadByCategoryAndItemOrByValue()
        {
            string path = Profile();

            // Category and item names match regardless of case: "backup" and "SERVER" find bak.
            Assert.Equal("bak", g.XmlRetrieveProfileItemValue(path, "backup", "SERVER"));
            // The reverse lookup: given a value, it returns the name of the element holding it,
            // user for sa.
            Assert.Equal("user", g.XmlRetrieveProfileItem(path, "Login", "sa"));
            // The whole category comes back as its values in document order, without the element
            // names.
            Assert.Equal(new ArrayList { "srv", "sa" }, g.XmlRetrieveProfileCategory(path, "Login"));
        }

        [Fact]
        public void ProfileItems_AreNotTakenFromALaterCategory()
        {
            string path = Profile();

            // timeout exists only under Backup, so looking it up under Login gives the empty
            // string rather than the next category's value; bak likewise is not found as a Login
            // value.
            Assert.Equal("", g.XmlRetrieveProfileItemValue(path, "Login", "timeout"));
            Assert.Equal("", g.XmlRetrieveProfileItem(path, "Login", "bak"));
        }

        [Fact]
        public void XmlFileUpdate_ReplacesAddsToACategoryOrAddsTheCategory()
        {
            string path = Profile();

            // Three cases in turn: an existing item in an existing category is replaced, a new
            // item joins an existing category, and a category the file lacks is added with its
            // item.
            g.XmlFileUpdate(path, "Login", "server", "New Server");
            g.XmlFileUpdate(path, "Login", "password", "pw");
            g.XmlFileUpdate(path, "Logon", "Database", "db");

            Assert.Equal("New Server", g.XmlRetrieveProfileItemValue(path, "Login", "server"));
            // The space in the value is written as _x0020_, the escape XmlConvert.EncodeName
            // produces, yet the read above returns it as New Server.
            Assert.Contains("<server>New_x0020_Server</server>", File.ReadAllText(path));
            Assert.Equal("pw", g.XmlRetrieveProfileItemValue(path, "Login", "password"));
            Assert.Equal("db", g.XmlRetrieveProfileItemValue(path, "Logon", "Database"));
            // Backup keeps its own server value, so the update changed only Login.
            Assert.Equal("bak", g.XmlRetrieveProfileItemValue(path, "Backup", "server"));
            // Only the profile remains in the folder, so the update leaves no other file beside
            // it.
            Assert.Equal(new[] { path }, Directory.GetFiles(root));
        }

        [Fact]
        public void XmlFileUpdate_AnItemWithASpaceInItsNameIsReadBackByThatName()
        {
            string path = Profile();

            // Both names hold a space, which an XML element name cannot contain; reading back by
            // the same names must still find the value.
            g.XmlFileUpdate(path, "Last Login", "Last User", "sa");

            Assert.Equal("sa", g.XmlRetrieveProfileItemValue(path, "Last Login", "Last User"));
        }

        [Fact]
        public void XmlFileUpdateArray_ReplacesTheValuesOfACategoryTheFileHolds()
        {
            string path = Profile();

            // The category's values srv and sa are replaced by a and b.
            g.XmlFileUpdateArray(path, "Login", new ArrayList { "a", "b" });

            Assert.Equal(new ArrayList { "a", "b" }, g.XmlRetrieveProfileCategory(path, "Login"));
            // The new elements are named after the category with a 1-based number, so the second
            // value b is read back under Login2.
            Assert.Equal("b", g.XmlRetrieveProfileItemValue(path, "Login", "Login2"));
            Assert.Equal("bak", g.XmlRetrieveProfileItemValue(path, "Backup", "server"));
        }

        [Fact]
        public void XmlDeleteProfileItem_RemovesTheItemOfThatCategoryOnly()
        {
            string path = Profile();

            // Only Login's server element goes; sa stays in Login and Backup's server is
            // untouched.
            g.XmlDeleteProfileItem(path, "Login", "server");

            Assert.Equal(new ArrayList { "sa" }, g.XmlRetrieveProfileCategory(path, "Login"));
            Assert.Equal("bak", g.XmlRetrieveProfileItemValue(path, "Backup", "server"));
        }

        [Fact]
        public void XmlDataRows_AddCountFindProcessAndDelete()
        {
            string path = Rows();

            // The list alternates column name and value, Id 3 then Name New York; the value with a
            // space checks that it round-trips unchanged.
            g.XmlDataRowAdd(path, "Row", new ArrayList { "Id", "3", "Name", "New York" });

            // Rows are numbered from 1, so the added row is row 3, and XmlDataRowProcess returns
            // its pairs in the same alternating form.
            Assert.Equal(3, g.XmlQueryRowCount(path));
            Assert.Equal(new ArrayList { "Id", "3", "Name", "New York" }, g.XmlDataRowProcess(path, 3));
            Assert.Equal(3, g.XmlQueryRowNumber(path, "Id", 3));
            // Before any delete, ids and positions coincide, so both queries give 3 for the new
            // row.
            Assert.Equal(3, g.XmlQueryRowId(path, "Id", 3));
            // The column name matches regardless of case: id finds Id.
            Assert.Equal(2, g.XmlQueryRowNumber(path, "id", 2));
            Assert.Equal(1, g.XmlQueryRowId(path, "Id", 1));

            // Deleting row 1 shifts the others up: Id 2 is now at position 1, Id 1 is no longer
            // found and gives -1, and the New York row moves from position 3 to 2.
            g.XmlDataRowDelete(path, 1);

            Assert.Equal(2, g.XmlQueryRowCount(path));
            Assert.Equal(1, g.XmlQueryRowNumber(path, "Id", 2));
            Assert.Equal(-1, g.XmlQueryRowNumber(path, "Id", 1));
            Assert.Equal(new ArrayList { "Id", "3", "Name", "New York" }, g.XmlDataRowProcess(path, 2));
        }

        private static DataSet Table()
        {
            var ds = new DataSet();
            DataTable t = ds.Tables.Add("Row");
            // Columns added with only a name hold strings, so every value in this table is text,
            // including the ids.
            t.Columns.Add("Id"); t.Columns.Add("Name");
            t.Rows.Add("1", "One"); t.Rows.Add("2", "Two"); t.Rows.Add("3", "Three");
            return ds;
        }

        [Fact]
        public void DataSetRows_AddLeavesNoChangeColumnsEmpty()
        {
            DataSet ds = Table();

            // One value per column in column order, Id then Name; PropNoChange in the Name slot
            // leaves that cell DBNull.
            g.DataSetDataRowAdd(ds, new ArrayList { "4", c.PropNoChange });

            // The column name matches regardless of case, and the int 4 finds the string "4" the
            // row holds; the added row is the fourth, so its 1-based number is 4.
            Assert.Equal(4, g.DataSetQueryRowNumber(ds, "ID", 4));
            Assert.Equal(DBNull.Value, ds.Tables[0].Rows[3]["Name"]);
            // A column the table lacks gives -1 rather than throwing.
            Assert.Equal(-1, g.DataSetQueryRowNumber(ds, "Missing", 4));
        }

        [Fact]
        public void DataSetRows_NumberedFromOneForQueryProcessUpdateAndDelete()
        {
            DataSet ds = Table();
            // The 1-based position of Id 2 is 2, and the calls below take it as their row
            // argument.
            int row = g.DataSetQueryRowNumber(ds, "Id", 2);

            Assert.Equal(2, row);
            Assert.Equal(2, g.DataSetQueryRowId(ds, "Id", row));
            Assert.Equal(new ArrayList { "2", "Two" }, g.DataSetDataRowProcess(ds, row));

            // PropNoChange keeps Id as it is while Name becomes Deux.
            g.DataSetDataRowUpdate(ds, row, new ArrayList { c.PropNoChange, "Deux" });
            Assert.Equal(new ArrayList { "2", "Deux" }, g.DataSetDataRowProcess(ds, row));

            // The count drops to 2 and Id 3 moves to index 1, so the row is gone from Rows rather
            // than left in a Deleted state.
            g.DataSetDataRowDelete(ds, row);
            Assert.Equal(2, ds.Tables[0].Rows.Count);
            Assert.Equal("3", ds.Tables[0].Rows[1]["Id"]);
        }

        [Fact]
        public void FindDataTableEntry_ByKeyOrByZeroBasedRow()
        {
            DataTable t = Table().Tables[0];

            // With 0, the third argument is a key value that finds the DataRow whose Id is 2; a
            // key no row holds gives null.
            Assert.Equal("Two", g.FindDataTableEntry(t, 0, "2")["Name"]);
            Assert.Null(g.FindDataTableEntry(t, 0, "9"));
            // With 1, the third argument is a zero-based row index, so 2 is the third row, whose
            // Name is Three.
            Assert.Equal("Three", g.FindDataTableEntry(t, 1, 2));
        }

        [Fact]
        public void ConvertViewToTable_CopiesTheFilteredRows()
        {
            // The filter drops Id 2 and the sort puts Id descending, so the view holds Id 3 and
            // then Id 1.
            var view = new DataView(Table().Tables[0], "Id <> '2'", "Id DESC", DataViewRowState.CurrentRows);

            DataTable t = g.ConvertViewToTable(view);

            Assert.Equal(2, t.Rows.Count);
            // The new table keeps the view's sort order, so its first row is Three.
            Assert.Equal("Three", t.Rows[0]["Name"]);
        }
    }
}
