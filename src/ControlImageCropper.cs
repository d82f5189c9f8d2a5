/*
 * Overlays a movable, resizable crop rectangle on an external PrmPictureBox and publishes the
 * selected region as a new image. Init (or ImageRotatedRight/Left) attaches the box, sizes this
 * control from the image's proportions, builds a default rectangle and centres it. The picture
 * box's mouse handlers then drag or resize the rectangle in client coordinates. GetCroppedImage
 * divides by zoomedRatio to map that rectangle to image pixels and cuts them out. Most
 * interactions end by raising NewCroppedImage with the fresh crop, so subscribers see the
 * selection change live.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.AddIns
{
	public class ControlImageCropper:PrmDOUserControl
	{
		#region Fields

		/// <summary>
		/// cropRect is the selection in picture-box client coordinates; rcLT/rcRT/rcLB/rcRB are the
		/// nSize-square corner handles kept aligned to it; the *Last copies hold the most recent
		/// layout so ShowImage(true) can bring it back after HidePositions zeroed the live ones.
		/// </summary>
		Rectangle cropRect, cropRectLast, rcLT, rcRT, rcLB, rcRB,
			rcLTLast, rcRTLast, rcLBLast, rcRBLast;

		/// <summary>
		/// rcOld/rcNew are working rectangles during a drag; rcOriginal is the selection at
		/// mouse-down, restored when a drag ends with no width or height.
		/// </summary>
		Rectangle rcOld, rcNew, rcOriginal, rcBegin;
		SolidBrush brushRect;
		HatchBrush brushRectSmall;
		Color BrushColor;
		PrmPictureBox pictureBox = null;

		int alphaBlend;
		int nSize;
		int nWd, nHt;
		/// <summary>
		/// At most one of these flags is 1 between mouse-down and mouse-up, and it picks which
		/// corner (or the whole rectangle) mouse-move edits.
		/// </summary>
		int nResizeRT = 0, nResizeBL = 0, nResizeLT = 0, nResizeRB = 0,
			nCropRect = 0;

		int cropWidth;
		int imageWidth = 0, imageHeight = 0;
		int heightOffset = 0;
		int offsetLeft = 0;
		int offsetRight = 0;
		int offsetTop = 0;
		int offsetBottom = 0;
		int offsetX = 0, offsetY = 0;
		bool showImage = true;

		/// <summary>
		/// Left/top offset of the image scaled by zoomedRatio and centred inside the picture box.
		/// </summary>
		int imageCoordX;
		int imageCoordY;
		double cropAspectRatio;
		double imageAspectRatio = 0;
		/// <summary>
		/// Picture-box client width divided by image pixel width; screen length / zoomedRatio gives
		/// image pixels.
		/// </summary>
		double zoomedRatio;
		Point ptOld, ptNew;

		#endregion

		private System.ComponentModel.IContainer components = null;

		public ControlImageCropper()
		{
			// This call is required by the Windows.Forms Form Designer.
			InitializeComponent();
			pictureBox = null;
			heightOffset = 0;
			cropAspectRatio = 1;
			initialized = false;
			offsetLeft = 0;
			offsetRight = 0;
			offsetTop = 0;
			offsetBottom = 0;
			offsetX = 0;
			offsetY = 0;
		}

		/// <summary>
		/// Example: cropRect (100,50,150,100) with zoomedRatio 0.5 becomes image area
		/// (200,100,300,200) before the offsets are added; may return null because CropImage does
		/// on failure.
		/// </summary>
		public System.Drawing.Image GetCroppedImage(int offsetx = 0, int offsety = 0)
		{
			System.Drawing.Image x = null;
			Rectangle c = new Rectangle();

			c.X = ((int)(cropRect.X / zoomedRatio) + offsetx);
			c.Y = ((int)(cropRect.Y / zoomedRatio) + offsety);
			c.Width = (int)(cropRect.Width / zoomedRatio);
			c.Height = (int)(cropRect.Height / zoomedRatio);

			x = CropImage(pictureBox.Image, c);

			return x;
		}

		/// <summary>
		/// Accumulates a horizontal nudge of the crop and drops it back to zero if the shifted
		/// rectangle would start left of 0 or end past the image width, then republishes the crop.
		/// </summary>
		public void SetCroppedPhotoDeltaX(int delta)
		{
			offsetX += delta;
			if ((cropRect.X + offsetX) < 0 || (offsetX + cropRect.X + cropRect.Width) > pictureBox.Image.Width)
				offsetX = 0;

			OnNewCroppedPhoto(GetCroppedImage(offsetX, offsetY));
		}

		/// <summary>
		/// Vertical counterpart of SetCroppedPhotoDeltaX, checked against the image height.
		/// </summary>
		public void SetCroppedPhotoDeltaY(int delta)
		{
			offsetY += delta;
			if ((cropRect.Y + offsetY) < 0 || (offsetY + cropRect.Y + cropRect.Height) > pictureBox.Image.Height)
				offsetY = 0;

			OnNewCroppedPhoto(GetCroppedImage(offsetX, offsetY));
		}

		/// <summary>
		/// Hiding zeroes the rectangles, and Paint and the mouse handlers return early, so nothing
		/// is drawn or hit-tested; showing copies the saved layout back first, then republishes the
		/// crop.
		/// </summary>
		public void ShowImage(bool show)
		{
			showImage = show;
			if (show)
			{
				RestorePositions();
				OnNewCroppedPhoto(GetCroppedImage(offsetX, offsetY));
			}
			else
				HidePositions();
			RefreshImage();
		}
		
		/// <summary>
		/// Re-runs the Init layout from whatever image the picture box now holds, keeping the
		/// earlier ratio, offset and resolution; the crop rectangle is rebuilt and recentred.
		/// </summary>
		public void ImageRotatedRight()
		{
			cropWidth = 100;
			InitializeCropRectangle();

			imageWidth = pictureBox.Image.Width;
			imageHeight = pictureBox.Image.Height;

			if (imageWidth > imageHeight)
			{
				imageAspectRatio = (double)imageWidth / (double)imageHeight;
				Width = 800 + SystemInformation.BorderSize.Width * 2;
				Height = (int)(Width / imageAspectRatio) + heightOffset;
			}
			else
			{
				imageAspectRatio = (double)imageHeight / (double)imageWidth;
				Height = 800;
				Width = (int)(Height / imageAspectRatio) + heightOffset;
			}

			// The guard keeps repeated rotations or Init calls from attaching the same handlers
			// twice, which would fire every event twice.
			if (!initialized)
			{
				pictureBox.MouseLeave += new System.EventHandler(this.pictureBox_MouseLeave);
				pictureBox.MouseMove += new MouseEventHandler(this.pictureBox_MouseMove);
				pictureBox.MouseDown += new MouseEventHandler(this.pictureBox_MouseDown);
				pictureBox.MouseUp += new MouseEventHandler(this.pictureBox_MouseUp);
				pictureBox.Paint += new PaintEventHandler(this.pictureBox_Paint);
				initialized = true;
			}

			CenterCropBox();
		}

		/// <summary>
		/// Shares ImageRotatedRight's layout because only the image's new width and height matter
		/// here.
		/// </summary>
		public void ImageRotatedLeft()
		{
			ImageRotatedRight();
		}
		public double ImageRatio
		{
			get
			{
				return ((double)pictureBox.Image.Width / (double)pictureBox.Image.Height);
			}
		}
		#region Private
		private void HidePositions()
		{
			ClearRect(ref cropRect);
			ClearRect(ref rcLT);
			ClearRect(ref rcRT);
			ClearRect(ref rcLB);
			ClearRect(ref rcRB);
		}
		private void SavePositions()
		{
			SaveRectPosition(cropRect, ref cropRectLast);
			SaveRectPosition(rcLT, ref rcLTLast);
			SaveRectPosition(rcRT, ref rcRTLast);
			SaveRectPosition(rcLB, ref rcLBLast);
			SaveRectPosition(rcRB, ref rcRBLast);
		}
		private void RestorePositions()
		{
			SaveRectPosition(cropRectLast, ref cropRect);
			SaveRectPosition(rcLTLast, ref rcLT);
			SaveRectPosition(rcRTLast, ref rcRT);
			SaveRectPosition(rcLBLast, ref rcLB);
			SaveRectPosition(rcRBLast, ref rcRB);
		}
		private void ClearRect(ref Rectangle rect)
		{
			rect.X = rect.Y = rect.Width = rect.Height = 0;
		}
		/// <summary>
		/// Copies field by field into the target through ref, so the caller's stored Rectangle
		/// field itself is updated.
		/// </summary>
		private void SaveRectPosition(Rectangle src, ref Rectangle tgt)
		{
			tgt.X = src.X;
			tgt.Y = src.Y;
			tgt.Height = src.Height;
			tgt.Width = src.Width;
		}
		/// <summary>
		/// Moves an area that overflows the right or bottom edge back inside and shrinks it by the
		/// same amount; e.g. image width 1000, X 900, width 200 gives shiftX 100, so X 800, width
		/// 100. Any exception from building or cloning the bitmap makes it return null.
		/// </summary>
		private System.Drawing.Image CropImage(System.Drawing.Image image, Rectangle cropArea)
		{
			System.Drawing.Image bmpCrop = null;

			try
			{
				int shiftX = cropArea.X + cropArea.Width - image.Width;
				int shiftY = cropArea.Y + cropArea.Height - image.Height;

				if (shiftX > 0)
				{
					cropArea.X = cropArea.X - shiftX;
					cropArea.Width = cropArea.Width - shiftX;
				}

				if (shiftY > 0)
				{
					cropArea.Y = cropArea.Y - shiftY;
					cropArea.Height = cropArea.Height - shiftY;
				}

				// Clone works on a temporary Bitmap copy, and the using block disposes that copy
				// once the crop is taken.
				using (Bitmap bmpImage = new Bitmap(image))
					bmpCrop = bmpImage.Clone(cropArea, bmpImage.PixelFormat);
			}
			catch
			{ }

			return (System.Drawing.Image)bmpCrop;
		}

		/// <summary>
		/// The rectangle must be sized (UpdateAspectRatio) before its centre position is computed,
		/// and the handles and *Last copies follow via AdjustResizeRects.
		/// </summary>
		private void CenterCropBox()
		{
			UpdateAspectRatio();

			cropRect.X = (this.pictureBox.ClientRectangle.Width - cropRect.Width) / 2;
			cropRect.Y = (this.pictureBox.ClientRectangle.Height - cropRect.Height) / 2;

			AdjustResizeRects();
			RefreshImage();
		}

		private void RefreshImage()
		{
			pictureBox.Refresh();
		}

		#endregion
		#region public
		/// <summary>
		/// Must be called before any other public member, since most of them read pictureBox.Image.
		/// Sizing example: a 1600x1000 image gives ratio 1.6, width 800 plus two border widths,
		/// height that width / 1.6 plus heightOffset; a 1000x1600 image gives height 800 and width
		/// 500 plus heightOffset.
		/// </summary>
		public void Init(PrmPictureBox image, double ratio, int heightOffset, int resolution)
		{
			pictureBox = image;
			cropAspectRatio = ratio;
			this.heightOffset = heightOffset;
			this.resolution = resolution;

			// InitializeCropRectangle sets cropWidth to 150, replacing this value before
			// UpdateAspectRatio reads it.
			cropWidth = 100;

			InitializeCropRectangle();

			imageWidth = pictureBox.Image.Width;
			imageHeight = pictureBox.Image.Height;

			if (imageWidth > imageHeight)
			{
				imageAspectRatio = (double)imageWidth / (double)imageHeight;
				Width = 800 + SystemInformation.BorderSize.Width * 2;
				Height = (int)(Width / imageAspectRatio) + heightOffset;
			}
			else
			{
				imageAspectRatio = (double)imageHeight / (double)imageWidth;
				Height = 800;
				Width = (int)(Height / imageAspectRatio) + heightOffset;
			}

			if (!initialized)
			{
				pictureBox.MouseLeave += new System.EventHandler(this.pictureBox_MouseLeave);
				pictureBox.MouseMove += new MouseEventHandler(this.pictureBox_MouseMove);
				pictureBox.MouseDown += new MouseEventHandler(this.pictureBox_MouseDown);
				pictureBox.MouseUp += new MouseEventHandler(this.pictureBox_MouseUp);
				pictureBox.Paint += new PaintEventHandler(this.pictureBox_Paint);
				initialized = true;
			}

			CenterCropBox();
		}

		/// <summary>
		/// Sizes the crop box from cropWidth and the aspect ratio, scaled to screen and multiplied
		/// by resolution/150 (minimum 1). Example: cropWidth 150, ratio 1.5, resolution 300, client
		/// width 800, image width 1600: cropHeight 100, times 2, zoomedRatio 0.5, box 150x100.
		/// </summary>
		private void UpdateAspectRatio()
		{
			int cropHeight = (int)(cropWidth / cropAspectRatio);
			int times = (int)(this.resolution / 150);

			// Falls back to a 1:1 scale when the division or access throws.
			try
			{
				zoomedRatio = (double)pictureBox.ClientRectangle.Width / (double)imageWidth;
			}
			catch
			{
				zoomedRatio = 1.0;
			}

			cropRect.Width = ((int)(cropWidth * zoomedRatio)) * (times > 0 ? times : 1);
			cropRect.Height = ((int)(cropHeight * zoomedRatio)) * (times > 0 ? times : 1);

			imageCoordX = (this.pictureBox.Width - (int)(pictureBox.Image.Width * zoomedRatio)) / 2;
			imageCoordY = (this.pictureBox.Height - (int)(pictureBox.Image.Height * zoomedRatio)) / 2;
		}

		bool initialized = false;
		int resolution = 0;

		/// <summary>
		/// Resets every handle to a nSize square at the origin and the selection to nWd x nHt at
		/// the origin; callers then size and centre it. Creates the translucent cyan fill (alpha 48
		/// of 255) and the 50% hatched black handle brush.
		/// </summary>
		private void InitializeCropRectangle()
		{
			alphaBlend = 48;
			nSize = 8;
			nWd = cropWidth = 150;
			nHt = 1;
			nResizeRT = 0;
			nResizeBL = 0;
			nResizeLT = 0;
			nResizeRB = 0;

			BrushColor = Color.Cyan;
			brushRect = new SolidBrush(Color.FromArgb(alphaBlend, BrushColor.R, BrushColor.G, BrushColor.B));
			BrushColor = Color.Black;
			brushRectSmall = new HatchBrush(HatchStyle.Percent50, Color.FromArgb(192, BrushColor.R, BrushColor.G, BrushColor.B));

			ptOld = new Point(0, 0);

			rcBegin = new Rectangle();
			rcOriginal = new Rectangle(0, 0, 0, 0);

			rcLT = new Rectangle(0, 0, nSize, nSize);
			rcRT = new Rectangle(0, 0, nSize, nSize);
			rcLB = new Rectangle(0, 0, nSize, nSize);
			rcRB = new Rectangle(0, 0, nSize, nSize);

			rcLTLast = new Rectangle(0, 0, nSize, nSize);
			rcRTLast = new Rectangle(0, 0, nSize, nSize);
			rcLBLast = new Rectangle(0, 0, nSize, nSize);
			rcRBLast = new Rectangle(0, 0, nSize, nSize);

			rcOld = cropRect = new Rectangle(
				0, 0,
				nWd, nHt);

			AdjustResizeRects();
		}

		/// <summary>
		/// Restores the mouse-down rectangle when the right or bottom edge passes the image's pixel
		/// size, then republishes the crop.
		/// </summary>
		private void FixOutOfBounds()
		{
			int deltaX = cropRect.X + cropRect.Width - this.pictureBox.Image.Width + offsetRight;
			int deltaY = cropRect.Y + cropRect.Height - this.pictureBox.Image.Height + offsetBottom;

			if ((cropRect.X + cropRect.Width) > this.pictureBox.Image.Width || (cropRect.Y + cropRect.Height) > this.pictureBox.Image.Height)
			{
				cropRect = rcOriginal;
			}

			OnNewCroppedPhoto(GetCroppedImage(offsetX, offsetY));
		}

		/// <summary>
		/// Pins each handle inside its corner of cropRect and snapshots everything into the *Last
		/// fields, so the last visible layout is always what ShowImage(true) restores.
		/// </summary>
		private void AdjustResizeRects()
		{
			rcLT.X = cropRect.Left;
			rcLT.Y = cropRect.Top;
			rcRT.X = cropRect.Right - rcRT.Width;
			rcRT.Y = cropRect.Top;
			rcLB.X = cropRect.Left;
			rcLB.Y = cropRect.Bottom - rcLB.Height;
			rcRB.X = cropRect.Right - rcRB.Width;
			rcRB.Y = cropRect.Bottom - rcRB.Height;

			SavePositions();
		}

		private void DrawDragRect(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				AdjustResizeRects();
				this.pictureBox.Invalidate();
			}
		}
		#endregion
		#region Event Handlers

		private void pictureBox_MouseMove(object sender, MouseEventArgs e)
		{
			if (this.pictureBox.Image == null || !showImage)
				return;

			Point cp = new Point(e.X, e.Y);

			// Handles are tested before the body because they lie inside cropRect and should win
			// the hit test.
			if (rcLT.Contains(cp))
				this.pictureBox.Cursor = Cursors.SizeNWSE;
			else if (rcRT.Contains(cp))
				this.pictureBox.Cursor = Cursors.SizeNESW;
			else if (rcLB.Contains(cp))
				this.pictureBox.Cursor = Cursors.SizeNESW;
			else if (rcRB.Contains(cp))
				this.pictureBox.Cursor = Cursors.SizeNWSE;
			else if (cropRect.Contains(cp))
				this.pictureBox.Cursor = Cursors.SizeAll;
			else
				this.pictureBox.Cursor = Cursors.Default;

			if (e.Button == MouseButtons.Left)
			{
				// Bottom-right resize keeps the top-left fixed; a negative width or height means
				// the pointer crossed the opposite edge, so the rectangle is shifted back by the
				// last released size and held at 0.
				if (nResizeRB == 1)
				{
					rcNew.X = cropRect.X;
					rcNew.Y = cropRect.Y;
					rcNew.Width = cp.X - rcNew.Left;
					rcNew.Height = cp.Y - rcNew.Top;

					if (rcNew.X > rcNew.Right)
					{
						rcNew.Offset(-nWd, 0);

						if (rcNew.X < 0)
							rcNew.X = 0;
					}

					if (rcNew.Y > rcNew.Bottom)
					{
						rcNew.Offset(0, -nHt);

						if (rcNew.Y < 0)
							rcNew.Y = 0;
					}

					DrawDragRect(e);

					cropRect = rcOld = rcNew;

					this.pictureBox.Cursor = Cursors.SizeNWSE;
				}
				else if (nResizeBL == 1)
				{
					rcNew.X = cp.X;
					rcNew.Y = cropRect.Y;
					rcNew.Width = cropRect.Right - cp.X;
					rcNew.Height = cp.Y - rcNew.Top;

					if (rcNew.X > rcNew.Right)
					{
						rcNew.Offset(nWd, 0);

						// Keeps the shifted rectangle inside this control's client width.
						if (rcNew.Right > this.ClientRectangle.Width)
							rcNew.Width = this.ClientRectangle.Width - rcNew.X;
					}

					if (rcNew.Y > rcNew.Bottom)
					{
						rcNew.Offset(0, -nHt);

						if (rcNew.Y < 0)
							rcNew.Y = 0;
					}

					DrawDragRect(e);

					cropRect = rcOld = rcNew;

					this.pictureBox.Cursor = Cursors.SizeNESW;
				}
				else if (nResizeRT == 1)
				{
					rcNew.X = cropRect.X;
					rcNew.Y = cp.Y;
					rcNew.Width = cp.X - rcNew.Left;
					rcNew.Height = cropRect.Bottom - cp.Y;

					if (rcNew.X > rcNew.Right)
					{
						rcNew.Offset(-nWd, 0);

						if (rcNew.X < 0)
							rcNew.X = 0;
					}

					if (rcNew.Y > rcNew.Bottom)
					{
						rcNew.Offset(0, nHt);

						if (rcNew.Bottom > this.ClientRectangle.Height)
							rcNew.Y = this.ClientRectangle.Height - rcNew.Height;
					}

					DrawDragRect(e);

					cropRect = rcOld = rcNew;

					this.pictureBox.Cursor = Cursors.SizeNESW;
				}
				else if (nResizeLT == 1)
				{
					rcNew.X = cp.X;
					rcNew.Y = cp.Y;
					rcNew.Width = cropRect.Right - cp.X;
					rcNew.Height = cropRect.Bottom - cp.Y;

					if (rcNew.X > rcNew.Right)
					{
						rcNew.Offset(nWd, 0);

						if (rcNew.Right > this.ClientRectangle.Width)
							rcNew.Width = this.ClientRectangle.Width - rcNew.X;
					}

					if (rcNew.Y > rcNew.Bottom)
					{
						rcNew.Offset(0, nHt);

						if (rcNew.Bottom > this.ClientRectangle.Height)
							rcNew.Height = this.ClientRectangle.Height - rcNew.Y;
					}

					DrawDragRect(e);

					cropRect = rcOld = rcNew;

					this.pictureBox.Cursor = Cursors.SizeNWSE;
				}
				else if (nCropRect == 1)
				{
					// Moves by the delta since the previous move event; updating ptOld afterwards
					// keeps deltas from piling up.
					ptNew = cp;
					int XDelta = ptNew.X - ptOld.X;
					int YDelta = ptNew.Y - ptOld.Y;
					cropRect.Offset(XDelta, YDelta);
					rcNew = cropRect;

					DrawDragRect(e);

					ptOld = ptNew;
				}

				// Realigns the handles with the cropRect just assigned, because DrawDragRect ran
				// before the assignment.
				AdjustResizeRects();
				this.pictureBox.Update();
			}

			// Raised on every move, pressed or not, so listeners always receive the current crop.
			OnNewCroppedPhoto(GetCroppedImage(offsetX, offsetY));
			base.OnMouseMove(e);
		}

		/// <summary>
		/// Records the starting rectangle for rollback and sets exactly one mode flag, checking the
		/// corners before the body; a press outside everything sets none and drags do nothing.
		/// </summary>
		private void pictureBox_MouseDown(object sender, MouseEventArgs e)
		{
			if (this.pictureBox.Image == null || !showImage)
				return;

			Point cp = new Point(e.X, e.Y);
			rcOriginal = cropRect;
			rcBegin = cropRect;

			if (rcRB.Contains(cp))
			{
				rcOld = new Rectangle(cropRect.X, cropRect.Y,
					cropRect.Width, cropRect.Height);
				rcNew = rcOld;
				nResizeRB = 1;
			}
			else if (rcLB.Contains(cp))
			{
				rcOld = new Rectangle(cropRect.X, cropRect.Y,
					cropRect.Width, cropRect.Height);
				rcNew = rcOld;
				nResizeBL = 1;
			}
			else if (rcRT.Contains(cp))
			{
				rcOld = new Rectangle(cropRect.X, cropRect.Y,
					cropRect.Width, cropRect.Height);
				rcNew = rcOld;
				nResizeRT = 1;
			}
			else if (rcLT.Contains(cp))
			{
				rcOld = new Rectangle(cropRect.X, cropRect.Y,
					cropRect.Width, cropRect.Height);
				rcNew = rcOld;
				nResizeLT = 1;
			}
			else if (cropRect.Contains(cp))
			{
				nResizeBL = nResizeLT = nResizeRB = nResizeRT = 0;
				nCropRect = 1;
				ptNew = ptOld = cp;
			}

			base.OnMouseDown(e);
		}

		/// <summary>
		/// Ends any drag, then in order: restores an empty or inverted rectangle, trims it to this
		/// control's client area, and pushes it within the offsets and the scaled image. Example:
		/// zoomedRatio 0.5 on a 1600-pixel image gives 800; X 700, width 150 ends at 850, so X
		/// becomes 650.
		/// </summary>
		private void pictureBox_MouseUp(object sender, MouseEventArgs e)
		{
			if (this.pictureBox.Image == null || !showImage)
				return;

			nCropRect = 0;
			nResizeRB = 0;
			nResizeBL = 0;
			nResizeRT = 0;
			nResizeLT = 0;

			if (cropRect.Width <= 0 || cropRect.Height <= 0)
				cropRect = rcOriginal;

			if (cropRect.Right > this.ClientRectangle.Width)
				cropRect.Width = this.ClientRectangle.Width - cropRect.X;

			if (cropRect.Bottom > this.ClientRectangle.Height)
				cropRect.Height = this.ClientRectangle.Height - cropRect.Y;

			if (cropRect.X < this.offsetLeft)
				cropRect.X = this.offsetLeft;
			else if (cropRect.X + cropRect.Width > (int)(this.pictureBox.Image.Width * zoomedRatio) + offsetRight)
				cropRect.X = ((int)(this.pictureBox.Image.Width * zoomedRatio) - (cropRect.Width + offsetRight));

			if (cropRect.Y < this.offsetTop)
				cropRect.Y = this.offsetTop;
			else if (cropRect.Y + cropRect.Height > (int)(this.pictureBox.Image.Height * zoomedRatio) + offsetBottom)
				cropRect.Y = ((int)(this.pictureBox.Image.Height * zoomedRatio) - (cropRect.Height + offsetBottom));

			AdjustResizeRects();
			RefreshImage();

			// The released size becomes the step used to flip a rectangle dragged past its
			// opposite edge; it comes from rcNew, the last drag rectangle, before the trims above.
			nWd = rcNew.Width;
			nHt = rcNew.Height;
			rcBegin = rcNew;

			base.OnMouseUp(e);

			OnNewCroppedPhoto(GetCroppedImage(offsetX, offsetY));
		}

		private void pictureBox_MouseLeave(object sender, System.EventArgs e)
		{
			if (this.pictureBox.Image == null || !showImage)
				return;

			this.pictureBox.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Draws the translucent selection and the four hatched handles over the image, then
		/// resyncs the handles and their saved copies.
		/// </summary>
		private void pictureBox_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if (this.pictureBox.Image == null || !showImage)
				return;

			if (this.pictureBox.Image != null)
			{
				e.Graphics.FillRectangle(brushRect, cropRect);
				e.Graphics.FillRectangle(brushRectSmall, rcLT);
				e.Graphics.FillRectangle(brushRectSmall, rcRT);
				e.Graphics.FillRectangle(brushRectSmall, rcLB);
				e.Graphics.FillRectangle(brushRectSmall, rcRB);

				AdjustResizeRects();
			}
			base.OnPaint(e);
		}

		#endregion Event handlers
		#region user event
		public event EventHandler<PhotoEventArgs> NewCroppedImage;

		/// <summary>
		/// Each event carries a new PhotoEventArgs with false as its first argument and the cropped
		/// image, which may be null.
		/// </summary>
		protected void OnNewCroppedPhoto(Image image)
		{
			if (NewCroppedImage != null)
				NewCroppedImage(this, new PhotoEventArgs(false, image));
		}
		#endregion

		/// <summary>
		/// The picture box comes from outside and outlives this control, so its handlers are
		/// removed here; a new delegate with the same target and method removes the one added
		/// earlier.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (pictureBox != null))
			{
				components?.Dispose();
				pictureBox.Invalidate();
				pictureBox.MouseLeave -= new System.EventHandler(this.pictureBox_MouseLeave);
				pictureBox.MouseMove -= new MouseEventHandler(this.pictureBox_MouseMove);
				pictureBox.MouseDown -= new MouseEventHandler(this.pictureBox_MouseDown);
				pictureBox.Paint -= new PaintEventHandler(this.pictureBox_Paint);
				pictureBox.MouseUp -= new MouseEventHandler(this.pictureBox_MouseUp);
			}
			base.Dispose(disposing);
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();

			//
			// ControlImageCropper
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);

			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Name = "ControlImageCropper";
			this.ResumeLayout(false);

		}
	}
}
