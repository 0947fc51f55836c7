/*
 * Wraps a shown ManageInfoFrm and reaches its controls by name through a recursive search of the
 * control tree. Add and Set write through reflection onto the object the property grid shows, and
 * Rows, Row and Select read the grid's bound items the same way. The constructor starts the test
 * database before the form is built and shown.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using TVAMS.BusinessServices.UCController;
using TVAMS.PresentationServices.Forms;

namespace TVAMS.Tests.PresentationServices
{
    /// <summary>
    /// Drives a ManageInfoFrm as a user would: fills its boxes and property grid, clicks its buttons.
    /// </summary>
    class ManageScreen : IDisposable
    {
        public readonly ManageInfoFrm Form;

        public ManageScreen(UCManageInfoCtrl ctrl)
        {
            TestDb.Start();
            Form = new ManageInfoFrm(ctrl, "test");
            Form.Show();
        }

        public T Get<T>(string name) where T : Control
        {
            // Takes the first match of the recursive search; a missing name throws at the index
            // and a wrong type at the cast.
            return (T)Form.Controls.Find(name, true)[0];
        }

        public void Click(string button)
        {
            Get<Button>(button).PerformClick();
        }

        public object Item
        {
            get { return Get<PropertyGrid>("propertyGrid_Item").SelectedObject; }
        }

        public void Set(string property, object value)
        {
            // Writes to whatever object the property grid holds, which is the one being edited
            // after Add or Edit.
            Item.GetType().GetProperty(property).SetValue(Item, value, null);
        }

        /// <summary>Thêm, the given properties, Lưu.</summary>
        public void Add(params object[] propertiesAndValues)
        {
            Click("button_Add");
            // Arguments come in name and value pairs; an odd count throws once i + 1 runs past the
            // end.
            for (int i = 0; i < propertiesAndValues.Length; i += 2)
                Set((string)propertiesAndValues[i], propertiesAndValues[i + 1]);
            Click("button_Save");
        }

        public DataGridView Grid
        {
            get { return Get<DataGridView>("dataGridView_List"); }
        }

        public object[] Rows
        {
            get { return Grid.Rows.Cast<DataGridViewRow>().Select(r => r.DataBoundItem).ToArray(); }
        }

        public object Row(string property, object value)
        {
            // Returns null when no row matches, which the tests use to prove a delete.
            return Rows.FirstOrDefault(r => Equals(r.GetType().GetProperty(property).GetValue(r, null), value));
        }

        public void Select(string property, object value)
        {
            // Clicking All first widens the grid to every record, so rows hidden by an earlier
            // search can still be found.
            Click("button_All");
            DataGridViewRow row = Grid.Rows.Cast<DataGridViewRow>().First(r => Equals(r.DataBoundItem.GetType().GetProperty(property).GetValue(r.DataBoundItem, null), value));
            // Setting CurrentCell makes that row the selection the next button acts on.
            Grid.CurrentCell = row.Cells[0];
        }

        public string[] Errors
        {
            get { return Get<ListBox>("listBox_Errors").Items.Cast<string>().ToArray(); }
        }

        public string Message
        {
            get { return Get<Label>("label_Message").Text; }
        }

        public void Dispose()
        {
            Form.Dispose();
        }
    }
}
