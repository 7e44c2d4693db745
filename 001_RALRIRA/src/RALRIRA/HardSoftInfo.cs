/*
 * Keeps a serializable list of label and value pairs. The first constructor creates a
 * VersionWindow for the given main form and copies the texts of the first two subitems of every
 * row in its listView1 into HSItem objects. The second constructor duplicates another instance.
 */
using System;
using System.Collections;
using RALRIRA.GuiForms;

namespace RALRIRA
{
    [Serializable()]
    public class HardSoftInfo
    {
        /// <summary>
        /// The ArrayList is untyped, so readers cast each element to HSItem, as the copy
        /// constructor does.
        /// </summary>
        public ArrayList hsInfoArray;

        public HardSoftInfo(MainForm mainForm)
        {
            hsInfoArray = new ArrayList();
            VersionWindow vw = new VersionWindow(mainForm);

            for (int i = 0; i < vw.listView1.Items.Count; i++)
                hsInfoArray.Add(new HSItem(vw.listView1.Items[i].SubItems[0].Text, vw.listView1.Items[i].SubItems[1].Text));
        }

        /// <summary>
        /// Builds new HSItem objects, so the source and the copy never share list items.
        /// </summary>
        public HardSoftInfo(HardSoftInfo hsInfo)
        {
            hsInfoArray = new ArrayList();
            for (int i = 0; i < hsInfo.hsInfoArray.Count; i++)
            {
                HSItem item = (HSItem) hsInfo.hsInfoArray[i];
                HSItem newItem = new HSItem(item.Label, item.Value);
                hsInfoArray.Add(newItem);
            }
        }
    }

    [Serializable()]
    public class HSItem
    {
        readonly string label;
        readonly string val;

        public HSItem(String lab, String v)
        {
            this.label = lab;
            this.val = v;
        }

        public string Label
        {
            get { return this.label; }
        }

        public string Value
        {
            get { return this.val; }
        }
    }
}
