/*
 * Passes WebApiConfig.Register to GlobalConfiguration.Configure once, at application start.
 */
using System.Web;
using System.Web.Http;

namespace CustomerAccess.WebApi
{
    public class WebApiApplication : HttpApplication
    {
        protected void Application_Start()
        {
            GlobalConfiguration.Configure(WebApiConfig.Register);
        }
    }
}
