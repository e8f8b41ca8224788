/*
 * Shows an image page whose content can be zoomed in steps with toolbar buttons or a double tap,
 * and panned with a drag gesture. Zoom changes Content.Scale by a step and clamps it to the upper
 * bound. When the new scale would drop below the lower bound, RestoreScaleValues resets zoom and
 * pan instead; it also runs on every resize. Pan events go through a handler chosen once per
 * platform in the constructor, and both variants clamp the final translation so the scaled content
 * stays within its own enlarged bounds. The _x and _y fields carry the settled offset between
 * gestures on the non-Android path.
 */
using EnglishVocabulary.Core.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EnglishVocabulary.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageViewerPage : ContentPage
    {
        private readonly ImageViewerViewModel _viewModel;
        /// <summary>
        /// Scale bounds and the zoom step; the double tap uses twice the step, 0.5.
        /// </summary>
        private const double minScale = 1;
        private const double maxScale = 3;
        private const double scaleStep = 0.25;
        /// <summary>
        /// Translation left by the last pan. Only the iOS handler reads these as the start of the
        /// next drag, and RestoreScaleValues resets them.
        /// </summary>
        private double _x;
        private double _y;
        private Action<object, PanUpdatedEventArgs> _panUpdated;
        public ImageViewerPage(ImageViewerViewModel viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            BindingContext = _viewModel;
            InitPanUpdatedHandler();
        }

        /// <summary>
        /// For example, at Scale 2.75 a zoom in gives 3.0, and a further zoom in is clamped back to
        /// 3. At Scale 1 a zoom out gives 0.75, which is below the minimum and triggers a full
        /// reset instead.
        /// </summary>
        private async void Zoom(double scaleStep)
        {
            double newScale = Content.Scale + scaleStep;
            if (newScale < minScale)
            {
                RestoreScaleValues();
                return;
            }
            if(newScale > maxScale)
                newScale = maxScale;
            // Anchors are re-centred before animating so the content scales around its middle.
            Content.AnchorX = Content.AnchorY = 0.5;
            await Content.ScaleTo(newScale, 250, Easing.CubicInOut);
        }
        private void RestoreScaleValues()
        {
            Content.ScaleTo(minScale, 250, Easing.CubicInOut);            
            Content.TranslateTo(0.5, 0.5, 250, Easing.CubicInOut);
            _x = Content.TranslationX = 0.5;
            _y = Content.TranslationY = 0.5;
            Content.AnchorX = 0.5;
            Content.AnchorY = 0.5;
        }
        /// <summary>
        /// Each size allocation, such as after a rotation, resets zoom and pan before the base
        /// layout runs.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            RestoreScaleValues();
            base.OnSizeAllocated(width, height);
        }
        private void ZoomInToolBarItemOnClicked(object sender, EventArgs e)
        {
            Zoom(scaleStep);
        }

        private void ZoomOutToolBarItemOnClicked(object sender, EventArgs e)
        {
            Zoom(-scaleStep);
        }
        /// <summary>
        /// The choice is made once in the constructor; ContentViewOnPanUpdated only forwards each
        /// event to it.
        /// </summary>
        private void InitPanUpdatedHandler()
        {
            if (Device.RuntimePlatform == Device.Android)
                _panUpdated = ContentViewOnPanUpdatedAndroid;
            else
                _panUpdated = ContentViewOnPanUpdatedIos;
        }

        private void ContentViewOnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            _panUpdated(sender, e);
        }
        private void ContentViewOnPanUpdatedAndroid(object sender, PanUpdatedEventArgs e)
        {
            switch (e.StatusType)
            {
                case GestureStatus.Running:
                    // Each Running update adds the gesture's total offset, multiplied by the
                    // current scale, to the translation already applied.
                    Content.TranslationX =
                        Content.TranslationX + e.TotalX * Content.Scale;
                    Content.TranslationY =
                        Content.TranslationY + e.TotalY * Content.Scale;
                    break;

                case GestureStatus.Completed:
                    // The allowed offset is half the extra size gained from scaling. Width 400 at
                    // scale 2 gives |800 - 400| / 2 = 200, so TranslationX ends within -200..200;
                    // at scale 1 it is 0 and the content snaps back.
                    var maxTransX =
    Math.Abs(Content.Scale * Content.Width - Content.Width) / 2;
                    Content.TranslationX = Math.Max(Math.Min(
                        maxTransX, Content.TranslationX), -maxTransX);
                    var maxTransY =
    Math.Abs(Content.Scale * Content.Height - Content.Height) / 2;
                    Content.TranslationY = Math.Max(Math.Min(
                        maxTransY, Content.TranslationY), -maxTransY);
                    break;
            }
        }
        

        private void ContentViewOnPanUpdatedIos(object sender, PanUpdatedEventArgs e)
        {
            switch (e.StatusType)
            {
                case GestureStatus.Running:
                    // Here the offset is measured from the position saved at the end of the
                    // previous pan rather than added on top of the current translation.
                    Content.TranslationX =
                        _x + e.TotalX * Content.Scale;
                    Content.TranslationY =
                        _y + e.TotalY * Content.Scale;
                    break;

                case GestureStatus.Completed:
                    //Store the translation applied during the pan
                    var maxTransX =
    Math.Abs(Content.Scale * Content.Width - Content.Width) / 2;
                    _x = Content.TranslationX = Math.Max(Math.Min(
                        maxTransX, Content.TranslationX), -maxTransX);
                    var maxTransY =
    Math.Abs(Content.Scale * Content.Height - Content.Height) / 2;
                    _y = Content.TranslationY = Math.Max(Math.Min(
                        maxTransY, Content.TranslationY), -maxTransY);
                    break;
            }
        }
        
        private void ContentViewOnDoubleTapped(object sender, EventArgs e)
        {
            Zoom(scaleStep * 2);
        }
    }
}
