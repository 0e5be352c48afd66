using System.Web.Http;

namespace CustomerAccess.WebApi
{
    public static class WebApiConfig
    {
        /// <summary>
        /// Routes every call as {controller}/{action}/{id} and answers in JSON only.
        /// </summary>
        public static void Register(HttpConfiguration config)
        {
            config.Routes.MapHttpRoute(
                name: "DefaultApi",
                routeTemplate: "{controller}/{action}/{id}",
                defaults: new { id = RouteParameter.Optional }
            );

            config.Formatters.Remove(config.Formatters.XmlFormatter);
        }
    }
}
