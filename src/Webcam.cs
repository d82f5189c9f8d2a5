/*
 * Hosts camera capture in an edit dialog opened by Import. The constructor builds one DirectShow
 * filter graph. Each camera selection stops the graph, swaps in a new source and sample-grabber
 * pair, and renders the capture stream through the grabber to a video window inside panelPreview,
 * then runs it. A snapshot copies the grabber's buffered RGB24 frame into a Bitmap, shows it, and
 * encodes it as JPEG into imageBuffer; Import returns that buffer as the attachment when the
 * dialog ends with OK. ratio, taken from the connected frame size, keeps the preview and the
 * captured picture in proportion. The chosen camera's name is saved per user and reselected on
 * load.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Data.Interfaces;
using cyviRix.Prm.Client.UtilityLibrary;
using cyviRix.Prm.BusinessObject;
using Neo.Core.Qualifiers;

using cyviRix.Prm.Client.UI;
using DirectShowLib;
using System.Drawing;
using System.Drawing.Imaging;

namespace cyviRix.Prm.AddIns
{
	public partial class Webcam : PrmDOUserControl, IAddInAttachment, IAddInVisit, IAddInAppointment, IAddInPatient
	{
		/// <summary>
		/// Set by Init and used as the dialog owner in Import.
		/// </summary>
		protected IWin32Window parent;

		// DirectShow stuff
		private const int WM_GRAPHNOTIFY = 0x00008001;

		protected IGraphBuilder graphBuilder;
		protected ICaptureGraphBuilder2 captureGraphBuilder;
		protected IMediaEventEx mediaEventEx;
        protected IVideoWindow videoWindow;
		protected IBaseFilter source;
		protected ISampleGrabber sampleGrabber;

		/// <summary>
		/// JPEG bytes of the last snapshot. It stays null until a snapshot is taken.
		/// </summary>
		protected byte[] imageBuffer;
		/// <summary>
		/// Height over width. The default is replaced once a camera connects: 640x480 gives 0.75.
		/// </summary>
		protected double ratio = 3.0 / 4.0;		// aspect ratio for grabbed image
		/// <summary>
		/// Setting Height raises Resize again, so this flag stops the handler from re-entering.
		/// </summary>
		private bool inPictureCaptureResize;

		public Webcam()
		{
			InitializeComponent();

			graphBuilder = new FilterGraph() as IGraphBuilder;
			captureGraphBuilder = new CaptureGraphBuilder2() as ICaptureGraphBuilder2;
			// Both are the same graph object seen through other interfaces, so they share its
			// lifetime.
			mediaEventEx = graphBuilder as IMediaEventEx;
			videoWindow = graphBuilder as IVideoWindow;
			// Makes the capture builder add and connect filters inside graphBuilder.
			int hr = captureGraphBuilder.SetFiltergraph(graphBuilder);
			DsError.ThrowExceptionForHR(hr);
		}

		#region IAddInGeneral Members


		public bool Import(
				out IAddIn_AttachmentInfo[] attachmentInfos,
				ref Guid attachmentTypeUid,
				out bool includeInSummary,
				out Dictionary<string, object> structuredData)
		{
			attachmentInfos = null;
			structuredData = null;
			includeInSummary = false;

			using (FormEdit form = new FormEdit("Webcam Capture", Guid.Empty, this))
			{
				form.IsResizable = true;
				// Without OK, nothing is returned. With OK but no snapshot taken, the buffer
				// passed on is null.
				if (form.ShowDialog(parent) != DialogResult.OK)
				{
					return false;
				}

				IAddIn_AttachmentInfo attachmentInfo = new IAddIn_AttachmentInfo();
				attachmentInfo.filename = "picture.jpg";
				attachmentInfo.buffer = imageBuffer;
				attachmentInfo.contentType = "jpg";
				attachmentInfos = new IAddIn_AttachmentInfo[] { attachmentInfo };
				return true;
			}
		}

		public void Display(ref IAddIn_AttachmentInfo attachmentInfo, bool readOnly, out bool modified)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public Visit Visit
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		public Appointment Appointment
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		public Patient Patient
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		public void Init(ListAddIn addIn, IWin32Window parent)
		{
			this.parent = parent;
		}

		#endregion

		private void HandleGraphEvent()
		{
			if (mediaEventEx == null)
				return;

			EventCode evCode;
			IntPtr evParam1, evParam2;

			// A timeout of 0 drains only events already queued. Each event's parameters are freed
			// and the event is otherwise ignored.
			while (mediaEventEx.GetEvent(out evCode, out evParam1, out evParam2, 0) == 0)
			{
				int hr = mediaEventEx.FreeEventParams(evCode, evParam1, evParam2);
				DsError.ThrowExceptionForHR(hr);
			}
		}

		protected void GetVideoAttributes(out int width, out int height, out int stride)
		{
			// The media type is freed in finally, so its format block is released even when a call
			// throws.
			AMMediaType mt = null;
			try
			{
				mt = new AMMediaType();
				int hr = sampleGrabber.GetConnectedMediaType(mt);
				DsError.ThrowExceptionForHR(hr);

				VideoInfoHeader header = new VideoInfoHeader();
				Marshal.PtrToStructure(mt.formatPtr, header);

				width = header.BmiHeader.Width;
				height = header.BmiHeader.Height;

				// Stride is bytes per row: 640x480 RGB24 has ImageSize 921600, giving 921600 / 480
				// = 1920.
				stride = header.BmiHeader.ImageSize / height;
			}
			finally
			{
				if (mt != null)
					DsUtils.FreeAMMediaType(mt);
			}
		}

		private void findWebcam_SelectionChanged( object sender, EventArgs e)
		{
			using (new PrmCursor(this))
			{
				this.buttonSnapshot.Enabled = false;

				int hr;
				IMediaControl mediaControl = graphBuilder as IMediaControl;
				// The graph must be stopped before filters are removed. With no selection, the
				// method returns here, leaving the graph stopped and the button disabled.
				mediaControl.Stop();

				if (source != null)
				{
					hr = graphBuilder.RemoveFilter(source);
					DsError.ThrowExceptionForHR(hr);
					Marshal.ReleaseComObject(source);
					source = null;
				}
				if (sampleGrabber != null)
				{
					hr = graphBuilder.RemoveFilter((IBaseFilter)sampleGrabber);
					DsError.ThrowExceptionForHR(hr);
					Marshal.ReleaseComObject(sampleGrabber);
					sampleGrabber = null;
				}

				if (this.findWebcam.SelectedItems.Count == 0)
				{
					return;
				}

				sampleGrabber = new SampleGrabber() as ISampleGrabber;
				hr = graphBuilder.AddFilter((IBaseFilter)sampleGrabber, "Grabber");
				DsError.ThrowExceptionForHR(hr);

				AMMediaType mediaType = new AMMediaType();
				mediaType.majorType = MediaType.Video;
				// Requesting RGB24 lets the snapshot wrap the raw buffer as Format24bppRgb.
				mediaType.subType = MediaSubType.RGB24;
				mediaType.formatType = FormatType.VideoInfo;
				hr = sampleGrabber.SetMediaType(mediaType);
				DsError.ThrowExceptionForHR(hr);

				// Buffering keeps a copy of the latest frame for GetCurrentBuffer. Turning off
				// one-shot lets the stream keep running.
				hr = sampleGrabber.SetBufferSamples(true);
				DsError.ThrowExceptionForHR(hr);
				hr = sampleGrabber.SetOneShot(false);
				DsError.ThrowExceptionForHR(hr);

				WebcamFindDBAccess.WebcamItem item = (WebcamFindDBAccess.WebcamItem)findWebcam.SelectedItems.Item(0).OtherObject;
				source = item.Source;
				hr = graphBuilder.AddFilter(source, "Video Capture");
				DsError.ThrowExceptionForHR(hr);

				// The null sink lets the capture builder add a default renderer after the grabber;
				// that renderer is what videoWindow controls.
				hr = captureGraphBuilder.RenderStream(PinCategory.Capture, MediaType.Video, source, (IBaseFilter)sampleGrabber, null);
				DsError.ThrowExceptionForHR(hr);

				// This follows RenderStream, because the video window exists only once a renderer
				// is in the graph.
				hr = videoWindow.put_Owner(panelPreview.Handle);
				DsError.ThrowExceptionForHR(hr);

				hr = videoWindow.put_WindowStyle(WindowStyle.Child | WindowStyle.ClipChildren | WindowStyle.ClipSiblings);
				DsError.ThrowExceptionForHR(hr);

				hr = videoWindow.put_Visible(OABool.True);
				DsError.ThrowExceptionForHR(hr);

				int width, height, stride;
				GetVideoAttributes(out width, out height, out stride);
				ratio = (double)height / width;

				// Applies the new ratio to the panel and the video window before the graph runs.
				panelPreview_Resize(null, EventArgs.Empty);

				mediaControl.Run();
				this.buttonSnapshot.Enabled = true;

				// Read back in OnLoad to reselect this camera.
				PrmApplication.ApplicationContext.CurrentUser.SetSetting( "Webcam", "name", findWebcam.SelectedItems.Item( 0).Name, true);
			}
		}

		private void panelPreview_Resize( object sender, EventArgs e)
		{
			// we need to maintain the aspect ratio
			int height = Convert.ToInt32( panelPreview.Width * ratio);
			// Example: a width of 407 at ratio 0.75 gives 305.25, which rounds to 305.
			if (panelPreview.Height != height)
			{
				panelPreview.Height = height;
			}

			// resize the video window
			if (videoWindow != null && this.findWebcam.SelectedItems.Count > 0)
			{
				OABool isVisible;
				videoWindow.get_Visible(out isVisible);
				if (isVisible == OABool.True)
				{
					// The video window is sized only while it is visible, that is, after a camera
					// was connected.
					int hr = videoWindow.SetWindowPosition(0, 0, panelPreview.Width, panelPreview.Height);
					DsError.ThrowExceptionForHR(hr);
				}
			}
		}

		private void pictureCapture_Resize(object sender, EventArgs e)
		{
			// we need to maintain the aspect ratio
			int height = Convert.ToInt32(this.pictureCapture.Width * ratio);
			if (this.pictureCapture.Height != height && !inPictureCaptureResize)
			{
				try
				{
					inPictureCaptureResize = true;

					this.pictureCapture.Height = height;

					// The button sits 8 pixels below the picture. If that overflows Panel2, it is
					// pinned 8 pixels from the bottom and the picture is shortened to fit, giving
					// up the ratio.
					this.buttonSnapshot.Top = this.pictureCapture.Top + this.pictureCapture.Height + 8;
					if (this.buttonSnapshot.Top + this.buttonSnapshot.Height > this.prmSplitContainer.Panel2.Height)
					{
						this.buttonSnapshot.Top = this.prmSplitContainer.Panel2.Height - this.buttonSnapshot.Height - 8;
						this.pictureCapture.Height = this.buttonSnapshot.Top - this.pictureCapture.Top - 8;
					}
				}
				finally
				{
					inPictureCaptureResize = false;
				}
			}
		}

		private void buttonSnapshot_Click(object sender, EventArgs e)
		{
			try
			{
				using (new PrmCursor(this))
				{
					this.buttonSnapshot.Enabled = false;
					IntPtr ptr = IntPtr.Zero;
					int width, height, stride;
					GetVideoAttributes(out width, out height, out stride);

					int size = 0;
					// The first call, with a null pointer, only reports the needed size; the
					// second fills the allocated block.
					int hr = sampleGrabber.GetCurrentBuffer(ref size, IntPtr.Zero);
					DsError.ThrowExceptionForHR(hr);

					ptr = Marshal.AllocCoTaskMem(size);
					hr = sampleGrabber.GetCurrentBuffer(ref size, ptr);
					DsError.ThrowExceptionForHR(hr);

					// The RGB24 frame is stored bottom-up. Starting at the last row (ptr + size -
					// stride) with a negative stride makes Bitmap read rows upward, so the image
					// comes out upright. At 640x480, the last row starts at offset 921600 - 1920.
					// The shown bitmap is a copy, so the frame buffer is freed here and the
					// previous snapshot is disposed when this one replaces it.
					Bitmap frame = new Bitmap(width, height, -stride, PixelFormat.Format24bppRgb, (IntPtr)(ptr.ToInt64() + size - stride));
					Bitmap bitmap = frame.Clone(new Rectangle(0, 0, width, height), PixelFormat.Format24bppRgb);
					frame.Dispose();
					Marshal.FreeCoTaskMem(ptr);
					if (this.pictureCapture.Image != null)
						this.pictureCapture.Image.Dispose();
					this.pictureCapture.Image = bitmap;
					this.imageBuffer = Uty.ImageToJpgBytes(bitmap, false);

					// Modified is set only after the JPEG bytes are stored.
					this.Modified = true;
				}
			}
			finally
			{
				// Re-enables the button even when the capture throws; the exception still
				// propagates.
				this.buttonSnapshot.Enabled = true;
			}
		}

		protected override void OnLoad( EventArgs e)
		{
			base.OnLoad( e);

			string lastUsed = PrmApplication.ApplicationContext.CurrentUser.GetSetting( "Webcam", "name");
			if( !String.IsNullOrEmpty( lastUsed))
			{
				// LoadData searches with the saved name, so an exact match selects that one
				// camera. BeginInvoke defers building the graph until loading has finished.
				findWebcam.LoadData( null, lastUsed);
			
				BeginInvoke( new EventHandler( findWebcam_SelectionChanged), new object[] { findWebcam, EventArgs.Empty });
			}
		}

		/// <summary>
		/// Every message is passed to the video window so the renderer follows the owner window.
		/// Exceptions are shown modelessly instead of leaving the message loop.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			try
			{
				int evCode = m.Msg;
				if (evCode == WM_GRAPHNOTIFY)
				{
					HandleGraphEvent();
				}

				if (videoWindow != null)
				{
					videoWindow.NotifyOwnerMessage(m.HWnd, m.Msg, m.WParam, m.LParam);
				}

				base.WndProc(ref m);
			}
			catch (Exception ex)
			{
				ExceptionUI.DisplayModelessException(ex);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}

				if (source != null)
				{
					Marshal.ReleaseComObject(source);
				}
				if (sampleGrabber != null)
				{
					Marshal.ReleaseComObject(sampleGrabber);
				}
				// The graph object is released once for each interface field that holds it.
				Marshal.ReleaseComObject(graphBuilder);
				Marshal.ReleaseComObject(captureGraphBuilder);
				Marshal.ReleaseComObject(mediaEventEx);
				Marshal.ReleaseComObject(videoWindow);
			}

			base.Dispose(disposing);
		}
	}
}
