/*
 * Shows a live back-camera preview for the shared barcode page on Android and writes each decoded
 * barcode value back to that page. OnElementChanged first awaits a camera permission check, then
 * SetupUserInterface inflates the camera layout, builds the barcode detector and camera source,
 * and registers this renderer as both the preview surface callback and the detector processor. The
 * camera starts in SurfaceCreated and stops in SurfaceDestroyed, and results reach the page
 * through ReceiveDetections. OnLayout sizes the inflated view to fill the renderer.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Gms.Vision.Barcodes;
using Android.Gms.Vision;
using Android.Runtime;
using Environment = Android.OS.Environment;
using System;
using Xamarin.Forms.Platform.Android;
using VelvoMex.Services.BarcodeScannerXF;
using VelvoMex.Commons;
using Plugin.Permissions.Abstractions;
using Microsoft.AppCenter.Crashes;
using Android.Media;
using Android.Hardware.Camera2;
using Android.Graphics;
using Android.Views.Animations;
using Android.Widget;

[assembly: Xamarin.Forms.ExportRenderer(typeof(VelvoMex.Services.BarcodeScannerXF.BarCodePageRender), typeof(VelvoMex.Droid.Services.BarCode_Droid))]
namespace VelvoMex.Droid.Services
{
    /// <summary>
    /// The TextureView listener methods are all empty; the preview is a SurfaceView, so the holder
    /// callbacks and the detector processor carry all the work.
    /// </summary>
    public class BarCode_Droid : ViewRenderer<BarCodePageRender, SurfaceView>, TextureView.ISurfaceTextureListener, ISurfaceHolderCallback, Detector.IProcessor
    {
        View view;
        Activity activity;
        SurfaceView cameraPreview;
        BarcodeDetector barcodeDetector;
        CameraSource cameraSource;

        BarCodePageRender _page;

        public BarCode_Droid(Context context) : base(context) { }
        /// <summary>
        /// The permission check is awaited before anything else. If the element is being removed or
        /// permission is denied, no view is added and the fields stay unset.
        /// </summary>
        protected override async void OnElementChanged(ElementChangedEventArgs<BarCodePageRender> e)
        {
            base.OnElementChanged(e);
            Common common = new Common();
            var status = await common.CheckPermissions(Permission.Camera, "Camera");
            if (e.NewElement is null || status == false)
            {
                return;
            }
            try
            {
                // SetupUserInterface has to run first, because it creates the view that AddView
                // attaches.
                SetupUserInterface();
                AddView(view);
                _page = e.NewElement;
            }
            catch (Exception ex)
            {
            }
        }
        void SetupUserInterface()
        {
            activity = Context as Activity;
            // The layout is inflated without attaching it to the renderer, so that AddView can add
            // it explicitly afterwards.
            view = activity.LayoutInflater.Inflate(Resource.Layout.Camera, this, false);

            cameraPreview = view.FindViewById<SurfaceView>(Resource.Id.surfaceView);

            barcodeDetector = new BarcodeDetector.Builder(Xamarin.Forms.Forms.Context).SetBarcodeFormats(BarcodeFormat.AllFormats).Build();

            // Requests the back camera with autofocus at 35 fps and a 1280x720 preview; the camera
            // may pick the closest size it supports.
            cameraSource = new CameraSource.Builder(Xamarin.Forms.Forms.Context, barcodeDetector).SetAutoFocusEnabled(true).SetFacing(CameraFacing.Back)
                .SetRequestedFps(35.0f).SetRequestedPreviewSize(1280, 720).Build();

            // With these two registrations the surface lifecycle drives the camera, and every
            // batch of detections arrives in ReceiveDetections.
            cameraPreview.Holder.AddCallback(this);
            barcodeDetector.SetProcessor(this);
        }
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);

            // The specs force exact sizes. For l=0 and r=1080, the width becomes exactly 1080 px.
            int msw = MeasureSpec.MakeMeasureSpec(r - l, MeasureSpecMode.Exactly);
            int msh = MeasureSpec.MakeMeasureSpec(b - t, MeasureSpecMode.Exactly);

            if (view != null)
            {
                view.Measure(msw, msh);
                view.Layout(0, 0, r - l, b - t);
            }
        }

        #region TextureView.ISurfaceTextureListener
        public void OnSurfaceTextureAvailable(Android.Graphics.SurfaceTexture surface, int width, int height)
        {
        }

        public bool OnSurfaceTextureDestroyed(Android.Graphics.SurfaceTexture surface)
        {
            // Returning true lets the system release the surface texture itself.
            return true;
        }

        public void OnSurfaceTextureSizeChanged(Android.Graphics.SurfaceTexture surface, int width, int height)
        {
        }

        public void OnSurfaceTextureUpdated(Android.Graphics.SurfaceTexture surface)
        {
        }

        public void SurfaceChanged(ISurfaceHolder holder, [GeneratedEnum] Android.Graphics.Format format, int width, int height) { }
        #endregion

        #region ISurfaceHolderCallback
        /// <summary>
        /// The camera source needs a live surface to draw into, so it is started only once the
        /// holder reports that its surface exists.
        /// </summary>
        public void SurfaceCreated(ISurfaceHolder holder)
        {
            try
            {
                cameraSource.Start(cameraPreview.Holder);
            }
            catch (InvalidOperationException e)
            {

            }

        }

        public void SurfaceDestroyed(ISurfaceHolder holder)
        {
            // Stopping here frees the camera while there is no surface; the next SurfaceCreated
            // starts it again.
            cameraSource.Stop();
        }
        #endregion

        #region Detector.IProcessor
        public void ReceiveDetections(Detector.Detections detections)
        {
            Android.Util.SparseArray qrcodes = detections.DetectedItems;
            // Only the first detected barcode is used. An empty batch leaves the last value on the
            // page unchanged.
            if (qrcodes.Size() != 0)
            {
                _page.TextBarCode = ((Barcode)qrcodes.ValueAt(0)).RawValue;
            }
        }
        #endregion

        public void Release()
        {
        }
    }
}
