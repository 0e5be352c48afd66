using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net.Http;

namespace CustomerAccess.FrontEnd.Model
{
	/// <summary>
	/// Client of one resource of the back-end service, whose base address is the setting serviceBaseAddress.
	/// Answers are read with the Web API formatters, the same that wrote them.
	/// </summary>
	public class GenericHttpClient<T, TKey> : IDisposable
	{
		private readonly HttpClient client;
		private readonly string resource;

		public GenericHttpClient(string resource)
		{
			this.resource = resource;
			client = new HttpClient { BaseAddress = new Uri(ConfigurationManager.AppSettings["serviceBaseAddress"]) };
		}

		/// <summary>
		/// GETs the resource followed by suffix; null when the service answers nothing.
		/// </summary>
		public T GetObjectAsync(string suffix)
		{
			return Read<T>(client.GetAsync(resource + suffix).GetAwaiter().GetResult());
		}

		public ICollection<T> GetListAsync()
		{
			return Read<ICollection<T>>(client.GetAsync(resource).GetAwaiter().GetResult());
		}

		/// <summary>
		/// POSTs entity as JSON and reads the answer.
		/// </summary>
		public T PostAsync(object entity)
		{
			return Read<T>(client.PostAsJsonAsync(resource, entity).GetAwaiter().GetResult());
		}

		private static TResult Read<TResult>(HttpResponseMessage response)
		{
			using (response)
			{
				response.EnsureSuccessStatusCode();
				return response.Content.ReadAsAsync<TResult>().GetAwaiter().GetResult();
			}
		}

		public void Dispose()
		{
			client.Dispose();
		}
	}
}
