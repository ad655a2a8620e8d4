namespace DALDELIO.Windows.Components {
    using System.Collections;
    using System.Windows.Forms;

    /// <summary>
    /// Sets the tab order of a container's controls, and of their children, from where they sit.
    /// </summary>
    public class TabOrderManager {
        /// <summary>
        /// None keeps the designer's order; AcrossFirst goes along each row, DownFirst down each column.
        /// </summary>
        public enum TabScheme { None, AcrossFirst, DownFirst }

        private Control m_container;

        public TabOrderManager(Control container) {
            m_container = container;
        }

        public void SetTabOrder(TabScheme scheme) {
            if (scheme != TabScheme.None) SetTabOrder(m_container, scheme);
        }

        private void SetTabOrder(Control parent, TabScheme scheme) {
            ArrayList controls = new ArrayList(parent.Controls);
            controls.Sort(new PositionComparer(scheme));
            for (int i = 0; i < controls.Count; i++) {
                Control c = (Control)controls[i];
                c.TabIndex = i;
                SetTabOrder(c, scheme);
            }
        }

        private class PositionComparer : IComparer {
            private TabScheme m_scheme;
            public PositionComparer(TabScheme scheme) { m_scheme = scheme; }
            public int Compare(object x, object y) {
                Control a = (Control)x, b = (Control)y;
                int rows = a.Top.CompareTo(b.Top), cols = a.Left.CompareTo(b.Left);
                if (m_scheme == TabScheme.AcrossFirst) return rows != 0 ? rows : cols;
                return cols != 0 ? cols : rows;
            }
        }
    }
}
