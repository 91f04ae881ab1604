/*
 * A frame that fits an image to 90% of the available area on phones and 80% elsewhere, once the
 * image's pixel size is known, and lets the user zoom and move it. Pinch scales the image around
 * its anchor, with a 15% overshoot past 1 and 4 that springs back on release, and double tap
 * toggles between 1 and 4. Panning moves the anchor point rather than translating, so it only
 * shows at scales above 1. A new size allocation or any measure pass resets scale, anchor and
 * translation.
 */
using System;

using Xamarin.Forms;

using XLabs.Ioc;
using XLabs.Platform.Device;

namespace WELRODEX.Forms.Components
{
	/// <summary>
	/// Zoom image view, a frame of fixed size that contains an image, which can be panned & zoomed
	/// </summary>
	public partial class ZoomImageView : ContentView
	{
		/// <summary>
		/// Raised with the tap recognizer's sender and args on a single tap of the frame.
		/// </summary>
		public EventHandler OnBackgroundTap;

		#region Fields

		private const double MIN_SCALE = 1;
		private const double MAX_SCALE = 4;
		/// <summary>
		/// During a pinch the scale may run from 0.85 to 4.6; Completed animates it back inside 1
		/// to 4.
		/// </summary>
		private const double OVERSHOOT = 0.15;

		private double StartScale;
		private double LastScale;
		private double LastX;
		private double LastY;
		private double StartX;
		private double StartY;
		/// <summary>
		/// Last size handed to OnSizeAllocated. It is 0 until the first allocation, and until then
		/// ResizeImageToFit falls back to the display size.
		/// </summary>
		private double AllocatedWidth;
		private double AllocatedHeight;
		/// <summary>
		/// Pixel size reported by the image; 0 until OnDimensionsLoad fires, which makes
		/// ResizeImageToFit skip.
		/// </summary>
		private double _imageWidth;
		private double _imageHeight;

		#endregion

		#region Properties

		public ImageSource Source
		{
			get { return MainImage.Source; }
			set { MainImage.Source = value; }
		}

        #endregion

        #region Constructor
        public ZoomImageView()
		{
			InitializeComponent();

			var pinchGesture = new PinchGestureRecognizer();
			pinchGesture.PinchUpdated += OnPinchUpdated;
			this.FrameContainer.GestureRecognizers.Add(pinchGesture);

			var panGesture = new PanGestureRecognizer();
			panGesture.PanUpdated += OnPanUpdated;
			this.FrameContainer.GestureRecognizers.Add(panGesture);

			var doubleTapGesture = new TapGestureRecognizer() { NumberOfTapsRequired = 2 };
			doubleTapGesture.Tapped += OnDoubleTapped;
			this.FrameContainer.GestureRecognizers.Add(doubleTapGesture);

			var tapGesture = new TapGestureRecognizer() { NumberOfTapsRequired = 1 };
			tapGesture.Tapped += OnTapped;
			this.FrameContainer.GestureRecognizers.Add(tapGesture);

			var tapImageGesture = new TapGestureRecognizer() { NumberOfTapsRequired = 1 };
			tapImageGesture.Tapped += OnImageTapped;
			this.MainImage.GestureRecognizers.Add(tapImageGesture);

			this.MainImage.Scale = 1;
			this.MainImage.TranslationX = this.MainImage.TranslationY = 0;
			this.MainImage.AnchorX = this.MainImage.AnchorY = 0.5;

            MainImage.OnDimensionsLoad = OnImageDimensionsLoaded;
		}

        /// <summary>
        /// Records the size and fits the image to the current area.
        /// </summary>
        protected async System.Threading.Tasks.Task OnImageDimensionsLoaded(View view, double width, double height)
        {
			_imageWidth = width;
			_imageHeight = height;
			this.ResizeImageToFit(MainImage, _imageWidth, _imageHeight);
            await System.Threading.Tasks.Task.Yield();
        }
		#endregion

		protected override void OnSizeAllocated(double width, double height)
		{
			// Only a real size change refits, so repeated allocations at the same size keep the
			// user's zoom. Example: 375x600 followed by 375x600 again does nothing the second
			// time.
			if (AllocatedWidth != width || AllocatedHeight != height)
			{
				if (MainImage != null)
				{
					this.ResizeImageToFit(MainImage, _imageWidth, _imageHeight);
					this.MainImage.Scale = 1;
					this.MainImage.AnchorX = this.MainImage.AnchorY = 0.5;
					this.MainImage.TranslationX = this.MainImage.TranslationY = 0;
				}
				AllocatedWidth = width;
				AllocatedHeight = height;
			}
			base.OnSizeAllocated(width, height);
		}

		/// <summary>
		/// Sets the image container size.
		/// </summary>
		/// <param name="view">View.</param>
		/// <param name="imageWidth">Image width.</param>
		/// <param name="imageHeight">Image height.</param>
		private void ResizeImageToFit (View view, double imageWidth, double imageHeight)
		{
            // Zero or negative sizes, as before loading, return early, which also avoids dividing
            // by zero below.
            if (imageWidth <= 0 || imageHeight <= 0)
            {
                return;
            }

            // Fit to 90% width or height.
            var f = (Device.Idiom == TargetIdiom.Phone) ? 0.9f : 0.8f;


			// Display size divided by display scale is used only while nothing has been allocated
			// yet.
			var device = Resolver.Resolve<IDevice>();
			// Actual Area Displayed on the screen.
			var actualDeviceWidth = this.AllocatedWidth > 0 ? this.AllocatedWidth : device.Display.Width / device.Display.Scale;
			var actualDeviceHeight = this.AllocatedHeight > 0 ? this.AllocatedHeight : device.Display.Height / device.Display.Scale;

            // Both orientations fit the same way: an image wider in aspect than the area fills f of the width and takes its
            // height from the aspect ratio, and any other image fills f of the height. Example on
            // a phone with 1000x600 available: an 800x400 image gets 900x450, and a 400x800 image
            // gets 270x540.
            if (actualDeviceWidth > actualDeviceHeight)
			{
                // Fit container for landscape.
				if (imageWidth * actualDeviceHeight > imageHeight * actualDeviceWidth)
				{
                    view.WidthRequest = actualDeviceWidth * f;
                    view.HeightRequest = view.WidthRequest * imageHeight / imageWidth;
				}
				else
				{
                    view.HeightRequest = actualDeviceHeight * f;
					view.WidthRequest = view.HeightRequest * imageWidth / imageHeight;
				}
			}
			else
			{
                // Fit container for portrait.
				if (imageWidth * actualDeviceHeight > imageHeight * actualDeviceWidth)
				{
                    view.WidthRequest = actualDeviceWidth * f;
                    view.HeightRequest = view.WidthRequest * imageHeight / imageWidth;
				}
				else
				{
                    view.HeightRequest = actualDeviceHeight * f;
					view.WidthRequest = view.HeightRequest * imageWidth / imageHeight;
				}
			}
		}

		/// <summary>
		/// Ons the measure.
		/// </summary>
		/// <returns>The measure.</returns>
		/// <param name="widthConstraint">Width constraint.</param>
		/// <param name="heightConstraint">Height constraint.</param>
		protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
		{
			// Every measure pass drops any zoom and pan, so a relayout returns the image to its
			// fitted state.
			this.MainImage.Scale = 1;
			this.MainImage.TranslationX = this.MainImage.TranslationY = 0;
			this.MainImage.AnchorX = this.MainImage.AnchorY = 0.5;
			return base.OnMeasure(widthConstraint, heightConstraint);
		}

		/// <summary>
		/// Backgrounds the tap.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		private void OnTapped(object sender, EventArgs e)
		{
            OnBackgroundTap?.Invoke(sender, e);
		}

		/// <summary>
		/// Images the tap.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		private void OnImageTapped(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Double tap handles the zoom state.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		private void OnDoubleTapped(object sender, EventArgs e)
		{
			// When zoomed in, animates back to MIN_SCALE and no translation; otherwise centres the
			// anchor and zooms to MAX_SCALE. The animations run in parallel
			// and are not awaited.
			if (MainImage.Scale > MIN_SCALE)
			{
				MainImage.ScaleTo(MIN_SCALE, 250, Easing.CubicInOut);
				this.MainImage.TranslateTo(0, 0, 250, Easing.CubicInOut);
			}
			else
			{
				this.MainImage.AnchorX = this.MainImage.AnchorY = 0.5;
				MainImage.ScaleTo(MAX_SCALE, 250, Easing.CubicInOut);
			}
		}

		/// <summary>
		/// When the user singles a finger, we want to drag our image around the screen, 
		/// so we keep track of the start values for our anchors and the total values clicked by the user
		/// so we can apply its XY position trough the move event.
		/// </summary>
		/// <param name="sender">sender.</param>
		/// <param name="e">event args</param>
		private void OnPanUpdated(object sender, PanUpdatedEventArgs e)
		{
			if (e.StatusType == GestureStatus.Started)
			{
				StartX = (1 - this.MainImage.AnchorX) * (this.MainImage.Width * this.MainImage.Scale);
				StartY = (1 - this.MainImage.AnchorY) * (this.MainImage.Height * this.MainImage.Scale);
			}

			if (e.StatusType == GestureStatus.Running)
			{
				// Relative movement in terms of percentage of element's size.
				this.MainImage.AnchorX = Clamp(1 - ((StartX + e.TotalX) / (this.MainImage.Width * this.MainImage.Scale)), 0, 1);
				this.MainImage.AnchorY = Clamp(1 - ((StartY + e.TotalY) / (this.MainImage.Height * this.MainImage.Scale)), 0, 1);
			}
		}

		/// <summary>
		/// When we pinch and zoom, we update the main image's scale.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event Args.</param>
		private void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
		{
			switch (e.Status)
			{
				case GestureStatus.Started:
					LastScale = e.Scale;
					StartScale = this.MainImage.Scale;
				break;

				case GestureStatus.Running:
					// Anything less than zero is not valid when pinching.
					if (e.Scale < 0 || System.Math.Abs(LastScale - e.Scale) > LastScale * 1.3 - LastScale)
					{
						return;
					}

					// Populate LastScale with current scale to see if we are ok proceeding.
					LastScale = e.Scale;

					// Limit the final value to be between a minimum and maximum scale.
					var current = this.MainImage.Scale + (e.Scale - 1) * StartScale;
					this.MainImage.Scale = Clamp(current, MIN_SCALE * (1 - OVERSHOOT), MAX_SCALE * (1 + OVERSHOOT));
				break;

				case GestureStatus.Completed:

					// Back to max
					if (this.MainImage.Scale > MAX_SCALE)
					{
						this.MainImage.ScaleTo(MAX_SCALE, 250, Easing.SpringOut);
					}
					// Back to normal
					else if (this.MainImage.Scale < MIN_SCALE)
					{
						this.MainImage.ScaleTo(MIN_SCALE, 250, Easing.SpringOut);
					}
					break;
			}
		}

		/// <summary>
		/// Keeps the value between the limits you give it
		/// Example: for minimum 0 & maximum 10
		/// Values above 10 get the ceiling of 10
		/// Values bellow 0 are getting 0
		/// Values inside the limits get its real value
		/// </summary>
		/// <returns>The clamped value.</returns>
		/// <param name="value">Value.</param>
		/// <param name="minimum">Minimum.</param>
		/// <param name="maximum">Maximum.</param>
		/// <typeparam name="T">The Type of arguments.</typeparam>
		private T Clamp<T>(T value, T minimum, T maximum) where T : IComparable
		{
			if (value.CompareTo(minimum) < 0)
			{
				return minimum;
			}
			else if (value.CompareTo(maximum) > 0)
			{
				return maximum;
			}
			return value;
		}
    }
}
