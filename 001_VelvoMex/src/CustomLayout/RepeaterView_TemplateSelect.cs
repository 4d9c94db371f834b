using VelvoMex.Services;

namespace VelvoMex.CustomLayout
{
    // RepeaterView used with a DataTemplateSelector as ItemTemplate (the base picks per item).
    public class RepeaterView_TemplateSelect : RepeaterView
    {
    }
}
