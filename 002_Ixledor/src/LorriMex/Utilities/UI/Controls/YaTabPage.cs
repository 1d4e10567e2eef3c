/*
 * Defines a container control used as one page of a tab control. It always fills its parent, keeps
 * an image index that starts at -1, and swaps in its own child collection so that one page cannot
 * be placed inside another. The Designer attribute attaches YaTabPageDesigner for design-time
 * editing.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using LorriMex.Utilities.UI.Controls.Design;

namespace LorriMex.Utilities.UI.Controls {
    [Designer(typeof(YaTabPageDesigner))]
    public class YaTabPage : ContainerControl {
        /// <summary>
        /// -1 marks no image, and the setter stores any value as given.
        /// </summary>
        private int imageIndex;

        public YaTabPage() {
            Dock=DockStyle.Fill;
            imageIndex=-1;            
        }

        public int ImageIndex {
            get {
                return imageIndex;
            }
            set {
                imageIndex=value;
            }
        }
        public override DockStyle Dock {
            get {
                return base.Dock;
            }
            // Any assigned style is replaced by Fill, so setting Dock from code or the designer
            // cannot make the page stop filling its parent.
            set {
                base.Dock=DockStyle.Fill;
            }
        }
        public override string Text {
            get {
                return base.Text;
            }
            set {
                base.Text=value;
            }
        }
        /// <summary>
        /// The base Control calls this to build its Controls collection, so every Add on the page
        /// goes through the checks below.
        /// </summary>
        protected override ControlCollection CreateControlsInstance() {
            return new YaTabPageControlCollection(this);
        }

        public sealed class YaTabPageControlCollection : Control.ControlCollection {
            public YaTabPageControlCollection(Control owner) : base (owner) {
                if (owner==null) {
                    throw new ArgumentNullException(ay.xe(-2101436804),ay.xe(-2101434371));
                }
                // The collection only accepts a YaTabPage as its owner.
                if ((owner as YaTabPage)==null) {
                    throw new ArgumentException(ay.xe(-2101434492),ay.xe(-2101436804));
                }
            }

            public override void Add(Control value) {
                if (value==null) {
                    throw new ArgumentNullException(ay.xe(-2101453010),ay.xe(-2101434540));
                }
                // Nesting a YaTabPage inside another page is refused, and any other non-null
                // control is added normally.
                if ((value as YaTabPage)!=null) {
                    throw new ArgumentException(ay.xe(-2101434600),ay.xe(-2101453010));
                }
                base.Add(value);
            }
        }
    }
}
