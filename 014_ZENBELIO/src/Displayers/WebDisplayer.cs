/*
 * Fluent displayer that sets the URL of the ZENBELIOWebBrowser form and returns itself.
 */
using Commons.FormManagement;
using ZENBELIO.Controls;

namespace ZENBELIO.Displayers
{
    public class WebDisplayer : FormDisplayer<ZENBELIOWebBrowser>
    {
        public WebDisplayer NavigateTo(string _Url)
        {
            Form.Url = _Url;
            return this;
        }
    }
}
