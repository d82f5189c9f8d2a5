/*
 * Lists the DirectShow video input devices once, at construction, and answers the find control's
 * searches by filtering that list on the device's friendly name. Search fills
 * EntityObjectResultList, and SetSelectedItem copies the chosen WebcamItem into the SelectedItem,
 * with OtherObject carrying the item itself for the Webcam control to read. A WebcamItem keeps
 * only the device's display and friendly names. When a filter is needed, it enumerates the devices
 * again, finds the moniker whose display name matches and binds it to an IBaseFilter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes; 
using Neo.Core;
using Neo.Core.Qualifiers;
using DirectShowLib;

using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.BaseControls.ColorPicker;
using cyviRix.Prm.Client.Data;

namespace cyviRix.Prm.AddIns
{
	public class WebcamFindDBAccess : FindDBAccess
	{
		/// <summary>
		/// Filled once, in the constructor. Searches only filter it, so a camera attached later
		/// appears only in a new instance.
		/// </summary>
		private List<WebcamItem> devices;

		public WebcamFindDBAccess( ObjectContext objectContext, SelectedItemsCollection selectedItemsCollection, 
			string findTableName, ReadXmlFindAttributes xmlFindAttributes)
			: base( objectContext, selectedItemsCollection, findTableName, xmlFindAttributes)
		{
			devices = new List<WebcamItem>();
			GetDevices();
		}

		protected void GetDevices()
		{
			IEnumMoniker enumerator;

			ICreateDevEnum devEnumerator = new CreateDevEnum() as ICreateDevEnum;
			int hr = devEnumerator.CreateClassEnumerator(FilterCategory.VideoInputDevice, out enumerator, CDef.None);
			DsError.ThrowExceptionForHR(hr);
			Marshal.ReleaseComObject(devEnumerator);
			// S_FALSE: the category has no device and no enumerator.
			if (enumerator == null)
				return;

			int index = 0;
			IMoniker[] monikers = new IMoniker[1];
			// Next returns 0 while it still hands back one moniker. Indexes follow enumeration
			// order, starting at 0.
			while (enumerator.Next(1, monikers, IntPtr.Zero) == 0)
			{
				devices.Add(new WebcamItem(index++, monikers[0]));
			}
			Marshal.ReleaseComObject(enumerator);
		}

		/// <summary>
		/// An empty or null name lists every device. Otherwise a device matches when the name is a
		/// prefix of its friendly name, ignoring case. An exact, case-sensitive match replaces the
		/// list with that one item and stops the loop. Example with "USB Camera" and "USB Camera
		/// 2": "usb" lists both; "USB Camera" lists only the first.
		/// </summary>
		protected void Search(string name)
		{
			int length = 0;
			EntityObjectResultList.Clear();

			if (!String.IsNullOrEmpty(name))
			{
				length = name.Length;
			}

			foreach (WebcamItem item in devices)
			{
				// The length test keeps Substring from throwing when the typed name is longer than
				// the device name.
				if (String.IsNullOrEmpty(name) || 
					(item.Name.Length >= length && String.Compare(name, item.Name.Substring(0, length), true) == 0))
				{
					// This comparison is case-sensitive, unlike the prefix test, so "usb camera"
					// still lists both cameras.
					if (!String.IsNullOrEmpty(name) && name == item.Name)
					{
						EntityObjectResultList.Clear();
						EntityObjectResultList.Add(item);
						break;
					}
					EntityObjectResultList.Add(item);
				}
			}
		}

		protected override void Find(Guid guid)
		{
			throw new MissingMethodException("Finding a Webcam by GUID is not supported", (Exception)null);
		}

		protected override void Find(string externalId, string name, Guid guid, string tag)
		{
			Search(name);
		}

		public override void Find( DynamicQualifier qualifier, object[] udfParameters, bool ignoreAddIn)
		{
			ArrayList qf = ConvertQualifierToArray( qualifier.QualifierFormat);
			string name = null;

			// Qualifier parameters run parallel to the format fields. Only the "name" field is
			// used, with "%" wildcards removed, so "USB%" becomes the prefix "USB". With no name
			// field, the name stays null and every device is listed.
			for( int i = 0; i < qf.Count; i++)
			{
				if( (string)qf[ i] == "name")
				{
					name = ((string)((object[])qualifier.Parameters)[ i]).Replace( "%", "");
				}
			}

			Search( name);
		}

		public override void SetSelectedItem( SelectedItem item, object o)
		{
			WebcamItem webcamItem = (WebcamItem)o;

			// Devices have no Guid key. Tag keeps the display name, and OtherObject keeps the item
			// that the Webcam control casts back.
			item.GuidKey = Guid.Empty;
			item.Name = webcamItem.Name;
			item.Tag = webcamItem.DisplayName;
			item.OtherObject = webcamItem;
		}

		public override void Prepopulate()
		{
			// A null name makes Search return every device.
			Find(null,  null,  Guid.Empty,  null);
		}

		#region WebcamItem
		public class WebcamItem
		{
			protected string friendlyName;
			protected int index;
			protected string displayName;

			/// <summary>
			/// Both names are read here. The moniker itself is not stored; Moniker looks it up
			/// again by display name.
			/// </summary>
			public WebcamItem(int index, IMoniker moniker)
			{
				this.index = index;
				moniker.GetDisplayName(null, null, out displayName);
				friendlyName = GetFriendlyName(moniker);
			}
			protected string GetFriendlyName(IMoniker moniker)
			{
				Guid id = typeof(IPropertyBag).GUID;
				object source;

				// Binding the moniker's storage as an IPropertyBag exposes the device's registry
				// properties, of which only "FriendlyName" is read.
				moniker.BindToStorage(null, null, ref id, out source);
				IPropertyBag propBag = source as IPropertyBag;
				int hr = propBag.Read("FriendlyName", out source, null);
				DsError.ThrowExceptionForHR(hr);
				Marshal.ReleaseComObject(propBag);
				return source.ToString();
			}

            public String Name
            {
				get
				{
					return friendlyName;
				}
            }

			public String DisplayName
			{
				get
				{
					return displayName;
				}
			}

			public int Index
			{
				get
				{
					return index;
				}
			}

			/// <summary>
			/// Re-enumerates the devices on every access and returns the first moniker whose
			/// display name equals this item's. If the device is no longer present, it returns
			/// null.
			/// </summary>
			public IMoniker Moniker
			{
				get
				{
					IEnumMoniker enumerator;

					ICreateDevEnum devEnumerator = new CreateDevEnum() as ICreateDevEnum;
					int hr = devEnumerator.CreateClassEnumerator(FilterCategory.VideoInputDevice, out enumerator, CDef.None);
					DsError.ThrowExceptionForHR(hr);
					Marshal.ReleaseComObject(devEnumerator);

					IMoniker[] monikers = new IMoniker[1];
					while (enumerator.Next(1, monikers, IntPtr.Zero) == 0)
					{
						string name;
						monikers[0].GetDisplayName(null, null, out name);
						if (name == displayName)
						{
							return monikers[0];
						}
						Marshal.ReleaseComObject(monikers[0]);
					}
					Marshal.ReleaseComObject(enumerator);
					monikers = null;
					return null;
				}
			}

			/// <summary>
			/// Each access binds a new filter instance for the device.
			/// </summary>
			public IBaseFilter Source
			{
				get
				{
					object source;
					IMoniker moniker = Moniker;
					Guid guid = typeof(IBaseFilter).GUID;
					moniker.BindToObject(null, null, ref guid, out source);
					return source as IBaseFilter;
				}
			}
		}
		#endregion
	}
}
