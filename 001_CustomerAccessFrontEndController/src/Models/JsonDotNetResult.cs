/*
 * Writes an action's Data to the response as JSON through Json.NET. It keeps JsonResult's GET
 * check and sets the content type and encoding before the body.
 */
using Newtonsoft.Json;
using System;
using System.Web.Mvc;

namespace CustomerAccess.FrontEnd.Models
{
	/// <summary>
	/// JsonResult written with Json.NET.
	/// </summary>
	public class JsonDotNetResult : JsonResult
	{
		public override void ExecuteResult(ControllerContext context)
		{
			if (context == null)
				throw new ArgumentNullException("context");

			// GET is refused unless JsonRequestBehavior is AllowGet; the method name is compared
			// ignoring case, so "get" is refused too.
			if (JsonRequestBehavior == JsonRequestBehavior.DenyGet
				&& string.Equals(context.HttpContext.Request.HttpMethod, "GET", StringComparison.OrdinalIgnoreCase))
				throw new InvalidOperationException("This request has been blocked because sensitive information could be disclosed to third party web sites when this is used in a GET request. To allow GET requests, set JsonRequestBehavior to AllowGet.");

			var response = context.HttpContext.Response;
			// With no ContentType set, the type falls back to application/json.
			response.ContentType = string.IsNullOrEmpty(ContentType) ? "application/json" : ContentType;
			if (ContentEncoding != null)
				response.ContentEncoding = ContentEncoding;

			// With null Data the body stays empty, though the headers above are already set.
			if (Data != null)
				response.Write(JsonConvert.SerializeObject(Data));
		}
	}
}
