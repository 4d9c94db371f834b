// Stand-in for FFImageLoading.Transformations (CircleTransformation): clips the image view to a circle.
using System;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : ITransformation
    {
        public void Apply(VisualElement v)
        {
            var r = Math.Min(v.Width, v.Height) / 2;
            if (r > 0) v.Clip = new EllipseGeometry(new Point(v.Width / 2, v.Height / 2), r, r);
        }
    }
}
