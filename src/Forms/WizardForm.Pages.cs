/*
 * Keeps the ordered list of wizard pages and lets listeners veto or react to inserts, replacements
 * and removals made through Add, Insert, the indexer, Remove and RemoveAt. Each of these builds an
 * ItemChangingEventArgs holding the outgoing page (null on insert) and the incoming page (null on
 * remove), raises ItemChanging, and only when no handler has set Cancel changes the list and
 * raises ItemChanged.
 */
using System;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;

namespace GARTATRO.Utils.Forms {
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	public class WizardPageCollection : Collection<IWizardPage> {
		[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
		public class ItemChangingEventArgs : EventArgs {
			private IWizardPage _bItem, _aItem;
			private bool _Cancel;

			public ItemChangingEventArgs(IWizardPage beforeItem, IWizardPage afterItem) {
				_bItem = beforeItem;
				_aItem = afterItem;
				_Cancel = false;
			}

			public IWizardPage BeforeItem {
				get { return _bItem; }
			}

			public IWizardPage AfterItem {
				get { return _aItem; }
			}

			/// <summary>
			/// Handlers set this to true to stop the pending change; the collection reads it only
			/// after all handlers have run, so the last handler to write it decides.
			/// </summary>
			public bool Cancel {
				get { return _Cancel; }
				set { _Cancel = value; }
			}
		}
		public delegate void ItemChangingEventHandler(object sender, ItemChangingEventArgs e);

		public event ItemChangingEventHandler ItemChanging;
		public event EventHandler ItemChanged;

		protected override void InsertItem(int index, IWizardPage item) {
			ItemChangingEventArgs e = new ItemChangingEventArgs(null, item);
			OnItemChanging(e);
			if (!e.Cancel) {
				base.InsertItem(index, item);
				OnItemChanged(new EventArgs());
			}
		}

		protected override void SetItem(int index, IWizardPage item) {
			// this[index] is read before the change so handlers see the page being replaced; an
			// out-of-range index throws here before any event fires.
			ItemChangingEventArgs e = new ItemChangingEventArgs(this[index], item);
			OnItemChanging(e);
			if (!e.Cancel) {
				base.SetItem(index, item);
				OnItemChanged(new EventArgs());
			}
		}

		protected override void RemoveItem(int index) {
			ItemChangingEventArgs e = new ItemChangingEventArgs(this[index], null);
			OnItemChanging(e);
			if (!e.Cancel) {
				base.RemoveItem(index);
				OnItemChanged(new EventArgs());
			}
		}

		protected virtual void OnItemChanging(ItemChangingEventArgs e) {
			if (ItemChanging != null) {
				ItemChanging(this, e);
			}
		}

		protected virtual void OnItemChanged(EventArgs e) {
			if (ItemChanged != null) {
				ItemChanged(this, e);
			}
		}

		public WizardPageCollection() {
		}

		/// <summary>
		/// The given list is wrapped, not copied, so changes made directly to that list raise none
		/// of these events.
		/// </summary>
		public WizardPageCollection(System.Collections.Generic.IList<IWizardPage> list) : base(list) {
		}
	}
}
