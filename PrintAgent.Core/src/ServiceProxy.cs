using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json;
using PrintAgent.Models;

namespace PrintAgent.Core
{
	/// <summary>
	/// Synchronous client of the server's web API, in Json.NET; a non-success answer throws.
	/// </summary>
	public class ServiceProxy
	{
		private readonly HttpClient client;

		public ServiceProxy (string serverUrl)
		{
			client = new HttpClient { BaseAddress = new Uri (serverUrl) };
		}

		/// <summary>
		/// The sign-in token, also used by the hub connection.
		/// </summary>
		public string Token { get; private set; }

		/// <summary>
		/// Signs in as this install; when accepted, the agent the server returns goes into Settings.
		/// </summary>
		public bool ValidateUser (string userName, string password)
		{
			var response = Send<AuthenticateResponse> (HttpMethod.Post, "api/authenticate", new AuthenticateRequest {
				Username = userName,
				Password = password,
				UId = Settings.UId,
				MachineName = Settings.MachineName
			});
			if (response.IsAuthenticated)
			{
				Token = response.Token;
				Settings.Agent = response.Agent;
				Settings.CurrentSiteId = response.Agent.SiteId;
				Settings.Printer = response.Agent.Printers?.FirstOrDefault ();
			}
			return response.IsAuthenticated;
		}

		public List<Contact> Get_UserSites ()
		{
			return Send<List<Contact>> (HttpMethod.Get, "api/sites", null);
		}

		/// <summary>
		/// Adds the printer to this agent (Id 0) or updates it.
		/// </summary>
		public PrintAgentPrinter Post_AddPrinter (PrintAgentPrinter printer)
		{
			return Send<PrintAgentPrinter> (HttpMethod.Post, "api/agent/printers", printer);
		}

		public List<PrintAgentPrinter> Get_AgentPrinters ()
		{
			return Send<List<PrintAgentPrinter>> (HttpMethod.Get, "api/agent/printers", null);
		}

		public Models.PrintAgent Post_AgentSite (int siteId)
		{
			return Send<Models.PrintAgent> (HttpMethod.Post, "api/agent/site/" + siteId, null);
		}

		/// <summary>
		/// Pending jobs of the agent's site, as rows for the queue table.
		/// </summary>
		public List<PrintQueueSummary> Get_PendingPrintJobsView ()
		{
			return Send<List<PrintQueueSummary>> (HttpMethod.Get, "api/printqueue/summary", null);
		}

		/// <summary>
		/// This agent's pending jobs, with their files.
		/// </summary>
		public List<PrintQueue> Get_PendingPrintJobs ()
		{
			return Send<List<PrintQueue>> (HttpMethod.Get, "api/printqueue/pending", null);
		}

		public void Post_PrintJobPrinted (int printQueueId)
		{
			Send<object> (HttpMethod.Post, string.Format ("api/printqueue/{0}/printed", printQueueId), null);
		}

		private T Send<T> (HttpMethod method, string path, object body)
		{
			using (var request = new HttpRequestMessage (method, path))
			{
				if (Token != null)
					request.Headers.Authorization = new AuthenticationHeaderValue ("Bearer", Token);
				if (body != null)
					request.Content = new StringContent (JsonConvert.SerializeObject (body), Encoding.UTF8, "application/json");
				using (var response = client.Send (request))
				{
					var text = response.Content.ReadAsStringAsync ().Result;
					if (!response.IsSuccessStatusCode)
						throw new HttpRequestException (string.Format ("{0} {1}: {2} {3}", method, path, (int)response.StatusCode, text));
					return JsonConvert.DeserializeObject<T> (text);
				}
			}
		}
	}
}
