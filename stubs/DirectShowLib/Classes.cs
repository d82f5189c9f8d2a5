// Stand-in for the DirectShow COM classes that DirectShowLib exposes (filter graph manager, capture
// graph builder, sample grabber, system device enumerator) and for the capture device: see
// DirectShowLib.cs for how the camera is fed from WEBCAM_IMAGE.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;

namespace DirectShowLib
{
	/// <summary>The filter graph manager, with its media-control, event and video-window faces.</summary>
	public class FilterGraph : IGraphBuilder, IMediaControl, IMediaEventEx, IVideoWindow
	{
		private const int E_NOINTERFACE = unchecked((int)0x80004002);
		private readonly List<IBaseFilter> filters = new List<IBaseFilter>();
		private CaptureFilter source;
		private SampleGrabber grabber;
		private PictureBox window;
		private bool running;

		internal bool Contains(IBaseFilter filter) { return filter != null && filters.Contains(filter); }

		internal void Connect(CaptureFilter source, SampleGrabber grabber)
		{
			this.source = source;
			this.grabber = grabber;
		}

		public int AddFilter(IBaseFilter filter, string name)
		{
			if (filter == null) return DsError.E_INVALIDARG;
			filters.Add(filter);
			return 0;
		}

		public int RemoveFilter(IBaseFilter filter)
		{
			if (!filters.Remove(filter)) return DsError.VFW_E_NOT_IN_GRAPH;
			if (filter == source || filter == grabber)
			{
				if (grabber != null) grabber.Disconnect();
				source = null;
				grabber = null;
				if (window != null) window.Image = null;
			}
			return 0;
		}

		/// <summary>Starts streaming: the camera's current frame goes through the grabber to the window.</summary>
		public int Run()
		{
			if (source != null)
			{
				Frame frame = source.Capture();
				if (grabber != null) grabber.Receive(frame);
				if (window != null)
				{
					Image old = window.Image;
					window.Image = frame.ToBitmap();
					if (old != null) old.Dispose();
				}
			}
			running = true;
			return 0;
		}

		public int Stop()
		{
			running = false;
			return 0;
		}

		internal bool Running { get { return running; } }

		public int GetEvent(out EventCode eventCode, out IntPtr param1, out IntPtr param2, int msTimeout)
		{
			// No event is ever queued: the call times out.
			eventCode = 0;
			param1 = IntPtr.Zero;
			param2 = IntPtr.Zero;
			return DsError.E_ABORT;
		}

		public int FreeEventParams(EventCode eventCode, IntPtr param1, IntPtr param2) { return 0; }

		/// <summary>The renderer's window exists once a stream is rendered; it becomes a child of the owner.</summary>
		public int put_Owner(IntPtr owner)
		{
			if (source == null) return E_NOINTERFACE;
			Control parent = Control.FromHandle(owner);
			if (parent == null) return DsError.E_INVALIDARG;
			if (window == null)
			{
				window = new PictureBox { SizeMode = PictureBoxSizeMode.StretchImage, Visible = false };
			}
			parent.Controls.Add(window);
			return 0;
		}

		public int put_WindowStyle(WindowStyle style) { return window == null ? E_NOINTERFACE : 0; }

		public int put_Visible(OABool visible)
		{
			if (window == null) return E_NOINTERFACE;
			window.Visible = visible != OABool.False;
			return 0;
		}

		public int get_Visible(out OABool visible)
		{
			visible = window != null && window.Visible ? OABool.True : OABool.False;
			return window == null ? E_NOINTERFACE : 0;
		}

		public int SetWindowPosition(int left, int top, int width, int height)
		{
			if (window == null) return E_NOINTERFACE;
			window.SetBounds(left, top, width, height);
			return 0;
		}

		public int NotifyOwnerMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam) { return 0; }
	}

	public class CaptureGraphBuilder2 : ICaptureGraphBuilder2
	{
		private const int E_FAIL = unchecked((int)0x80004005), E_UNEXPECTED = unchecked((int)0x8000FFFF);
		private FilterGraph graph;

		public int SetFiltergraph(IGraphBuilder graph)
		{
			this.graph = graph as FilterGraph;
			return this.graph == null ? DsError.E_INVALIDARG : 0;
		}

		/// <summary>
		/// Connects the capture pin of source through compressor (here the sample grabber) to a
		/// default video renderer added to the graph.
		/// </summary>
		public int RenderStream(DsGuid category, DsGuid type, object source, IBaseFilter compressor, IBaseFilter renderer)
		{
			if (graph == null) return E_UNEXPECTED;
			if ((Guid)category != PinCategory.Capture || (Guid)type != MediaType.Video) return E_FAIL;
			CaptureFilter capture = source as CaptureFilter;
			SampleGrabber grabber = compressor as SampleGrabber;
			if (capture == null || !graph.Contains(capture)) return DsError.VFW_E_NOT_IN_GRAPH;
			if (compressor != null && (grabber == null || !graph.Contains(compressor))) return DsError.VFW_E_NOT_IN_GRAPH;
			if (grabber != null)
			{
				int hr = grabber.Connect(capture.Capture());
				if (hr < 0) return hr;
			}
			graph.Connect(capture, grabber);
			return 0;
		}
	}

	public class SampleGrabber : IBaseFilter, ISampleGrabber
	{
		private AMMediaType wanted;
		private Frame connected;
		private byte[] sample;
		private bool bufferSamples;

		public int SetOneShot(bool oneShot) { return 0; }

		public int SetMediaType(AMMediaType mediaType)
		{
			if (mediaType == null) return DsError.E_INVALIDARG;
			wanted = new AMMediaType { majorType = mediaType.majorType, subType = mediaType.subType, formatType = mediaType.formatType };
			return 0;
		}

		public int SetBufferSamples(bool bufferThem)
		{
			bufferSamples = bufferThem;
			return 0;
		}

		/// <summary>The camera offers RGB24 video only; a requested type must match it where it is set.</summary>
		internal int Connect(Frame format)
		{
			if (wanted != null &&
				((wanted.majorType != Guid.Empty && wanted.majorType != MediaType.Video) ||
				 (wanted.subType != Guid.Empty && wanted.subType != MediaSubType.RGB24) ||
				 (wanted.formatType != Guid.Empty && wanted.formatType != FormatType.VideoInfo)))
			{
				return DsError.VFW_E_CANNOT_CONNECT;
			}
			connected = format;
			return 0;
		}

		internal void Disconnect()
		{
			connected = null;
			sample = null;
		}

		internal void Receive(Frame frame)
		{
			if (bufferSamples) sample = frame.Data;
		}

		public int GetConnectedMediaType(AMMediaType mediaType)
		{
			if (connected == null) return DsError.VFW_E_NOT_CONNECTED;
			VideoInfoHeader header = new VideoInfoHeader();
			header.BmiHeader.Size = Marshal.SizeOf(typeof(BitmapInfoHeader));
			header.BmiHeader.Width = connected.Width;
			header.BmiHeader.Height = connected.Height;
			header.BmiHeader.Planes = 1;
			header.BmiHeader.BitCount = 24;
			header.BmiHeader.ImageSize = connected.Data.Length;
			mediaType.majorType = MediaType.Video;
			mediaType.subType = MediaSubType.RGB24;
			mediaType.formatType = FormatType.VideoInfo;
			mediaType.fixedSizeSamples = true;
			mediaType.sampleSize = connected.Data.Length;
			mediaType.formatSize = Marshal.SizeOf(typeof(VideoInfoHeader));
			mediaType.formatPtr = Marshal.AllocCoTaskMem(mediaType.formatSize);
			Marshal.StructureToPtr(header, mediaType.formatPtr, false);
			return 0;
		}

		public int GetCurrentBuffer(ref int bufferSize, IntPtr buffer)
		{
			if (!bufferSamples) return DsError.E_INVALIDARG;
			if (sample == null) return DsError.VFW_E_WRONG_STATE;
			if (buffer != IntPtr.Zero)
			{
				if (bufferSize < sample.Length) return DsError.E_OUTOFMEMORY;
				Marshal.Copy(sample, 0, buffer, sample.Length);
			}
			bufferSize = sample.Length;
			return 0;
		}
	}

	/// <summary>The system device enumerator. Only the video-input category has devices.</summary>
	public class CreateDevEnum : ICreateDevEnum
	{
		public const string Variable = "WEBCAM_IMAGE";

		public int CreateClassEnumerator(Guid category, out IEnumMoniker enumMoniker, CDef flags)
		{
			enumMoniker = null;
			List<IMoniker> cameras = new List<IMoniker>();
			string value = Environment.GetEnvironmentVariable(Variable);
			if (category == FilterCategory.VideoInputDevice && !string.IsNullOrEmpty(value))
			{
				foreach (string path in value.Split(Path.PathSeparator))
				{
					if (path.Length > 0 && File.Exists(path)) cameras.Add(new CameraMoniker(Path.GetFullPath(path)));
				}
			}
			// An empty category gives S_FALSE and no enumerator.
			if (cameras.Count == 0) return DsError.S_FALSE;
			enumMoniker = new MonikerEnumerator(cameras);
			return 0;
		}
	}

	/// <summary>One video frame: bottom-up RGB24 rows, each padded to four bytes.</summary>
	internal class Frame
	{
		public int Width, Height, Stride;
		public byte[] Data;

		public static Frame FromFile(string path)
		{
			using (Image image = Image.FromFile(path))
			using (Bitmap bitmap = new Bitmap(image.Width, image.Height, PixelFormat.Format24bppRgb))
			{
				using (Graphics g = Graphics.FromImage(bitmap)) g.DrawImage(image, 0, 0, image.Width, image.Height);
				Frame frame = new Frame { Width = bitmap.Width, Height = bitmap.Height, Stride = (bitmap.Width * 3 + 3) & ~3 };
				frame.Data = new byte[frame.Stride * frame.Height];
				BitmapData bits = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
				try
				{
					for (int y = 0; y < frame.Height; y++)
					{
						Marshal.Copy(IntPtr.Add(bits.Scan0, y * bits.Stride), frame.Data, (frame.Height - 1 - y) * frame.Stride, frame.Width * 3);
					}
				}
				finally
				{
					bitmap.UnlockBits(bits);
				}
				return frame;
			}
		}

		public Bitmap ToBitmap()
		{
			Bitmap bitmap = new Bitmap(Width, Height, PixelFormat.Format24bppRgb);
			BitmapData bits = bitmap.LockBits(new Rectangle(0, 0, Width, Height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
			for (int y = 0; y < Height; y++)
			{
				Marshal.Copy(Data, (Height - 1 - y) * Stride, IntPtr.Add(bits.Scan0, y * bits.Stride), Width * 3);
			}
			bitmap.UnlockBits(bits);
			return bitmap;
		}
	}

	/// <summary>The camera's capture filter; each capture reads the image file anew.</summary>
	internal class CaptureFilter : IBaseFilter
	{
		private readonly string path;
		public CaptureFilter(string path) { this.path = path; }
		public Frame Capture() { return Frame.FromFile(path); }
	}

	internal class CameraProperties : IPropertyBag
	{
		private readonly Dictionary<string, object> values;
		public CameraProperties(Dictionary<string, object> values) { this.values = values; }

		public int Read(string propName, out object value, IErrorLog errorLog)
		{
			if (values.TryGetValue(propName, out value)) return 0;
			return DsError.E_INVALIDARG;
		}
	}

	internal class MonikerEnumerator : IEnumMoniker
	{
		private readonly List<IMoniker> items;
		private int position;
		public MonikerEnumerator(List<IMoniker> items) { this.items = items; }

		public int Next(int celt, IMoniker[] rgelt, IntPtr pceltFetched)
		{
			int fetched = 0;
			while (fetched < celt && position < items.Count) rgelt[fetched++] = items[position++];
			if (pceltFetched != IntPtr.Zero) Marshal.WriteInt32(pceltFetched, fetched);
			return fetched == celt ? 0 : DsError.S_FALSE;
		}

		public int Skip(int celt)
		{
			position = Math.Min(items.Count, position + celt);
			return position < items.Count ? 0 : DsError.S_FALSE;
		}

		public void Reset() { position = 0; }
		public void Clone(out IEnumMoniker ppenum) { ppenum = new MonikerEnumerator(items) { position = position }; }
	}

	/// <summary>A device moniker: binds to the camera's property bag or to its capture filter.</summary>
	internal class CameraMoniker : IMoniker
	{
		private readonly string path;
		public CameraMoniker(string path) { this.path = path; }

		private string DisplayName { get { return @"@device:pnp:\\?\usb#" + path; } }

		public void GetDisplayName(IBindCtx pbc, IMoniker pmkToLeft, out string ppszDisplayName) { ppszDisplayName = DisplayName; }

		public void BindToStorage(IBindCtx pbc, IMoniker pmkToLeft, ref Guid riid, out object ppvObj)
		{
			if (riid != typeof(IPropertyBag).GUID) throw new InvalidCastException("No such storage interface.");
			ppvObj = new CameraProperties(new Dictionary<string, object> {
				{ "FriendlyName", Path.GetFileNameWithoutExtension(path) }, { "DevicePath", DisplayName } });
		}

		public void BindToObject(IBindCtx pbc, IMoniker pmkToLeft, ref Guid riidResult, out object ppvResult)
		{
			if (riidResult != typeof(IBaseFilter).GUID) throw new InvalidCastException("No such object interface.");
			if (!File.Exists(path)) throw new COMException("The device is not connected.", unchecked((int)0x8007048F));
			ppvResult = new CaptureFilter(path);
		}

		public int IsEqual(IMoniker pmkOtherMoniker)
		{
			CameraMoniker other = pmkOtherMoniker as CameraMoniker;
			return other != null && other.path == path ? 0 : DsError.S_FALSE;
		}

		public void Hash(out int pdwHash) { pdwHash = path.GetHashCode(); }
		public void GetClassID(out Guid pClassID) { pClassID = typeof(CameraMoniker).GUID; }
		public int IsDirty() { return DsError.S_FALSE; }
		public void Load(IStream pStm) { throw new NotSupportedException(); }
		public void Save(IStream pStm, bool fClearDirty) { throw new NotSupportedException(); }
		public void GetSizeMax(out long pcbSize) { throw new NotSupportedException(); }
		public void Reduce(IBindCtx pbc, int dwReduceHowFar, ref IMoniker ppmkToLeft, out IMoniker ppmkReduced) { ppmkReduced = this; }
		public void ComposeWith(IMoniker pmkRight, bool fOnlyIfNotGeneric, out IMoniker ppmkComposite) { throw new NotSupportedException(); }
		public void Enum(bool fForward, out IEnumMoniker ppenumMoniker) { ppenumMoniker = null; }
		public int IsRunning(IBindCtx pbc, IMoniker pmkToLeft, IMoniker pmkNewlyRunning) { return DsError.S_FALSE; }
		public void GetTimeOfLastChange(IBindCtx pbc, IMoniker pmkToLeft, out System.Runtime.InteropServices.ComTypes.FILETIME pFileTime) { throw new NotSupportedException(); }
		public void Inverse(out IMoniker ppmk) { throw new NotSupportedException(); }
		public void CommonPrefixWith(IMoniker pmkOther, out IMoniker ppmkPrefix) { throw new NotSupportedException(); }
		public void RelativePathTo(IMoniker pmkOther, out IMoniker ppmkRelPath) { throw new NotSupportedException(); }
		public void ParseDisplayName(IBindCtx pbc, IMoniker pmkToLeft, string pszDisplayName, out int pchEaten, out IMoniker ppmkOut) { throw new NotSupportedException(); }
		public int IsSystemMoniker(out int pdwMksys) { pdwMksys = 0; return DsError.S_FALSE; }
	}
}
