// Stand-in for DirectShowLib (the .NET interop layer over Windows DirectShow) and for the capture
// device behind it. Only the members the webcam add-in calls are here. The objects are plain
// managed objects, not COM objects. The video-input category lists one camera for each image file
// named in the environment variable WEBCAM_IMAGE (several are separated by the path separator);
// that camera's frames are the image, delivered as bottom-up RGB24 like a real capture pin. With
// the variable unset or naming no file, no camera is connected.
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace DirectShowLib
{
	public enum CDef { None = 0 }

	[Flags]
	public enum WindowStyle { Child = 0x40000000, ClipSiblings = 0x04000000, ClipChildren = 0x02000000 }

	public enum OABool { False = 0, True = -1 }

	public enum EventCode { Complete = 0x01, UserAbort = 0x02, ErrorAbort = 0x03 }

	public static class MediaType { public static readonly Guid Video = new Guid("73646976-0000-0010-8000-00AA00389B71"); }
	public static class MediaSubType { public static readonly Guid RGB24 = new Guid("e436eb7d-524f-11ce-9f53-0020af0ba770"); }
	public static class FormatType { public static readonly Guid VideoInfo = new Guid("05589f80-c356-11ce-bf01-00aa0055595a"); }
	public static class PinCategory { public static readonly Guid Capture = new Guid("fb6c4281-0353-11d1-905f-0000c0cc16ba"); }
	public static class FilterCategory { public static readonly Guid VideoInputDevice = new Guid("860BB310-5D01-11d0-BD3B-00A0C911CE86"); }

	public class DsGuid
	{
		private readonly Guid guid;
		public DsGuid(Guid g) { guid = g; }
		public static implicit operator DsGuid(Guid g) { return new DsGuid(g); }
		public static implicit operator Guid(DsGuid g) { return g == null ? Guid.Empty : g.guid; }
	}

	public static class DsError
	{
		internal const int S_FALSE = 1, E_ABORT = unchecked((int)0x80004004), E_INVALIDARG = unchecked((int)0x80070057),
			E_OUTOFMEMORY = unchecked((int)0x8007000E), VFW_E_NOT_CONNECTED = unchecked((int)0x80040209),
			VFW_E_CANNOT_CONNECT = unchecked((int)0x80040217), VFW_E_WRONG_STATE = unchecked((int)0x80040227),
			VFW_E_NOT_IN_GRAPH = unchecked((int)0x8004025F), VFW_E_NO_DISPLAY_PALETTE = unchecked((int)0x80040280);

		public static void ThrowExceptionForHR(int hr)
		{
			if (hr < 0)
			{
				throw new COMException(GetErrorText(hr), hr);
			}
		}

		public static string GetErrorText(int hr)
		{
			switch (hr)
			{
				case E_INVALIDARG: return "One or more arguments are invalid.";
				case E_OUTOFMEMORY: return "The buffer is too small.";
				case VFW_E_NOT_CONNECTED: return "The operation cannot be performed because the pins are not connected.";
				case VFW_E_CANNOT_CONNECT: return "No combination of intermediate filters could be found to make the connection.";
				case VFW_E_WRONG_STATE: return "The operation could not be performed because the filter is in the wrong state.";
				case VFW_E_NOT_IN_GRAPH: return "The filter is not in the filter graph.";
				default: return string.Format("DirectShow error 0x{0:X8}.", hr);
			}
		}
	}

	[StructLayout(LayoutKind.Sequential)]
	public class AMMediaType
	{
		public Guid majorType;
		public Guid subType;
		[MarshalAs(UnmanagedType.Bool)] public bool fixedSizeSamples;
		[MarshalAs(UnmanagedType.Bool)] public bool temporalCompression;
		public int sampleSize;
		public Guid formatType;
		public IntPtr unkPtr;
		public int formatSize;
		public IntPtr formatPtr;
	}

	public static class DsUtils
	{
		public static void FreeAMMediaType(AMMediaType mediaType)
		{
			if (mediaType == null) return;
			if (mediaType.formatPtr != IntPtr.Zero)
			{
				Marshal.FreeCoTaskMem(mediaType.formatPtr);
				mediaType.formatPtr = IntPtr.Zero;
			}
			mediaType.formatSize = 0;
		}
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct DsRect { public int left, top, right, bottom; }

	[StructLayout(LayoutKind.Sequential, Pack = 2)]
	public struct BitmapInfoHeader
	{
		public int Size;
		public int Width;
		public int Height;
		public short Planes;
		public short BitCount;
		public int Compression;
		public int ImageSize;
		public int XPelsPerMeter;
		public int YPelsPerMeter;
		public int ClrUsed;
		public int ClrImportant;
	}

	[StructLayout(LayoutKind.Sequential)]
	public class VideoInfoHeader
	{
		public DsRect SrcRect;
		public DsRect TargetRect;
		public int BitRate;
		public int BitErrorRate;
		public long AvgTimePerFrame;
		public BitmapInfoHeader BmiHeader;
	}

	public interface IErrorLog { }

	public interface IPropertyBag
	{
		int Read(string propName, out object value, IErrorLog errorLog);
	}

	public interface IBaseFilter { }

	public interface IGraphBuilder
	{
		int AddFilter(IBaseFilter filter, string name);
		int RemoveFilter(IBaseFilter filter);
	}

	public interface ICaptureGraphBuilder2
	{
		int SetFiltergraph(IGraphBuilder graph);
		int RenderStream(DsGuid category, DsGuid type, object source, IBaseFilter compressor, IBaseFilter renderer);
	}

	public interface IMediaControl
	{
		int Run();
		int Stop();
	}

	public interface IMediaEventEx
	{
		int GetEvent(out EventCode eventCode, out IntPtr param1, out IntPtr param2, int msTimeout);
		int FreeEventParams(EventCode eventCode, IntPtr param1, IntPtr param2);
	}

	public interface IVideoWindow
	{
		int put_Owner(IntPtr owner);
		int put_WindowStyle(WindowStyle style);
		int put_Visible(OABool visible);
		int get_Visible(out OABool visible);
		int SetWindowPosition(int left, int top, int width, int height);
		int NotifyOwnerMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam);
	}

	public interface ISampleGrabber
	{
		int SetOneShot(bool oneShot);
		int SetMediaType(AMMediaType mediaType);
		int GetConnectedMediaType(AMMediaType mediaType);
		int SetBufferSamples(bool bufferThem);
		int GetCurrentBuffer(ref int bufferSize, IntPtr buffer);
	}

	public interface ICreateDevEnum
	{
		int CreateClassEnumerator(Guid category, out IEnumMoniker enumMoniker, CDef flags);
	}
}
