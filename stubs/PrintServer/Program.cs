// Stand-in for the shipping service's server: the web API the agent calls, the print hub, and the
// web app's call that queues a job. State lives in memory, seeded from data.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using PrintAgent.Models;

namespace PrintServer
{
	public static class Program
	{
		public static void Main (string [] args)
		{
			Create (args).Run ();
		}

		/// <summary>The server, not yet started; args as for dotnet run (--urls ...).</summary>
		public static WebApplication Create (string [] args)
		{
			var builder = WebApplication.CreateBuilder (args);
			builder.Logging.SetMinimumLevel (LogLevel.Warning);
			builder.Services.AddSignalR ();
			builder.Services.AddSingleton (new ServerState (Path.Combine (AppContext.BaseDirectory, "data.json")));
			var app = builder.Build ();
			var state = app.Services.GetRequiredService<ServerState> ();
			var hub = app.Services.GetRequiredService<IHubContext<PrintHub>> ();

			app.MapHub<PrintHub> ("/hubs/print");
			app.MapPost ("/api/authenticate", async (HttpContext context) => {
				var request = await Read<AuthenticateRequest> (context);
				lock (state)
					return Json (state.Authenticate (request));
			});
			app.MapGet ("/api/sites", (HttpContext context) => state.Call (context, session => Json (session.User.Sites)));
			app.MapPost ("/api/agent/site/{siteId:int}", (HttpContext context, int siteId) => state.Call (context, session => {
				var site = session.User.Sites.FirstOrDefault (s => s.Id == siteId);
				if (site == null)
					return Results.BadRequest ("not a site of this user");
				session.Agent.SiteId = site.Id;
				session.Agent.SiteName = site.Name;
				return Json (session.Agent);
			}));
			app.MapGet ("/api/agent/printers", (HttpContext context) => state.Call (context, session => Json (session.Agent.Printers)));
			app.MapPost ("/api/agent/printers", async (HttpContext context) => {
				var printer = await Read<PrintAgentPrinter> (context);
				return state.Call (context, session => {
					var printers = session.Agent.Printers;
					var index = printers.FindIndex (p => p.Id == printer.Id);
					if (printer.Id == 0)
						printer.Id = state.NextPrinterId ();
					else if (index < 0)
						return Results.NotFound ();
					printer.PrintAgentId = session.Agent.Id;
					if (index < 0)
						printers.Add (printer);
					else
						printers [index] = printer;
					return Json (printer);
				});
			});
			app.MapGet ("/api/printqueue/pending", (HttpContext context) => state.Call (context, session =>
				Json (state.Jobs.Where (j => j.Job.PrintAgentId == session.Agent.Id && j.Job.PrintedDT == null).Select (j => j.Job))));
			app.MapPost ("/api/printqueue/{id:int}/printed", (HttpContext context, int id) => state.Call (context, session => {
				var job = state.Jobs.FirstOrDefault (j => j.Job.Id == id && j.Job.PrintAgentId == session.Agent.Id);
				if (job == null)
					return Results.NotFound ();
				job.Job.PrintedDT = job.Summary.PrintedDT = DateTime.Now;
				return Json (true);
			}));
			app.MapGet ("/api/printqueue/summary", (HttpContext context) => state.Call (context, session =>
				Json (state.Jobs.Where (j => j.Job.SiteId == session.Agent.SiteId && j.Job.PrintedDT == null).Select (j => j.Summary))));

			// The service's web app queues a job for an agent and tells the agent through the hub.
			app.MapPost ("/api/printqueue", async (HttpContext context) => {
				var request = await Read<QueueRequest> (context);
				string connectionId;
				PrintQueue job;
				lock (state) {
					var agent = state.Agents.FirstOrDefault (a => a.Id == request.AgentId);
					if (agent == null)
						return Results.NotFound ("no agent " + request.AgentId);
					var printer = agent.Printers.FirstOrDefault (p => request.PrinterId == 0 || p.Id == request.PrinterId);
					job = new PrintQueue {
						Id = state.Jobs.Count + 1, PrintAgentId = agent.Id, SiteId = agent.SiteId, PrinterId = printer?.Id ?? 0,
						PrintType = PrintQueue.PrintTypeEnum.Labels, CreatedDT = DateTime.Now, FileBinary = request.FileBinary,
						ConsignmentNumber = request.Connote, LabelTypeId = printer?.LabelTypeId ?? 0,
						OrientationId = printer?.OrientationId ?? 0, Rotate = printer?.Rotate ?? false,
					};
					state.Jobs.Add (new QueuedJob {
						Job = job,
						Summary = new PrintQueueSummary {
							Id = job.Id, Consignee = request.Consignee, Connote = request.Connote, SuburbState = request.SuburbState,
							Parts = request.Parts, QueuedDT = job.CreatedDT, QueuedBy = request.QueuedBy, AgentName = agent.AgentName,
							PrinterName = printer?.Name,
						}
					});
					connectionId = agent.ConnectionId;
				}
				if (connectionId != null)
					await hub.Clients.Client (connectionId).SendAsync ("PrintRequest");
				return Json (job.Id);
			});
			return app;
		}

		static async Task<T> Read<T> (HttpContext context)
		{
			using (var reader = new StreamReader (context.Request.Body))
				return JsonConvert.DeserializeObject<T> (await reader.ReadToEndAsync ());
		}

		internal static IResult Json (object value)
		{
			return Results.Text (JsonConvert.SerializeObject (value), "application/json");
		}
	}

	/// <summary>The agent's connection to the print hub, signed in by its token.</summary>
	public class PrintHub : Hub
	{
		readonly ServerState state;

		public PrintHub (ServerState state)
		{
			this.state = state;
		}

		public override Task OnConnectedAsync ()
		{
			lock (state) {
				var session = state.Session (Context.GetHttpContext ());
				if (session == null) {
					Context.Abort ();
				} else {
					session.Agent.ConnectionId = Context.ConnectionId;
					session.Agent.ConnectedDT = DateTime.Now;
				}
			}
			return base.OnConnectedAsync ();
		}
	}

	public class User
	{
		public string UserName { get; set; }
		public string Password { get; set; }
		public List<Contact> Sites { get; set; }
	}

	public class Session
	{
		public User User { get; set; }
		public PrintAgent.Models.PrintAgent Agent { get; set; }
	}

	public class QueuedJob
	{
		public PrintQueue Job { get; set; }
		public PrintQueueSummary Summary { get; set; }
	}

	/// <summary>Body of POST api/printqueue; FileBinary is base64 in JSON.</summary>
	public class QueueRequest
	{
		public int AgentId { get; set; }
		public int PrinterId { get; set; }
		public string Connote { get; set; }
		public string Consignee { get; set; }
		public string SuburbState { get; set; }
		public int Parts { get; set; }
		public string QueuedBy { get; set; }
		public byte [] FileBinary { get; set; }
	}

	/// <summary>Users and sites from data.json; agents, printers, tokens and jobs made as the agents call.</summary>
	public class ServerState
	{
		readonly Dictionary<string, Session> sessions = new Dictionary<string, Session> ();
		int lastPrinterId;

		public ServerState (string dataFile)
		{
			Users = JsonConvert.DeserializeObject<ServerState> (File.ReadAllText (dataFile)).Users;
		}

		[JsonConstructor]
		ServerState ()
		{
		}

		public List<User> Users { get; set; }
		public List<PrintAgent.Models.PrintAgent> Agents { get; } = new List<PrintAgent.Models.PrintAgent> ();
		public List<QueuedJob> Jobs { get; } = new List<QueuedJob> ();

		public int NextPrinterId ()
		{
			return ++lastPrinterId;
		}

		/// <summary>Finds or makes the agent of the request's UId and issues a token for it.</summary>
		public AuthenticateResponse Authenticate (AuthenticateRequest request)
		{
			var user = Users.FirstOrDefault (u => string.Equals (u.UserName, request.Username, StringComparison.OrdinalIgnoreCase) && u.Password == request.Password);
			if (user == null)
				return new AuthenticateResponse { IsAuthenticated = false };
			var agent = Agents.FirstOrDefault (a => a.UId == request.UId);
			if (agent == null) {
				agent = new PrintAgent.Models.PrintAgent {
					Id = Agents.Count + 1, UId = request.UId, AgentName = request.MachineName,
					SiteId = user.Sites [0].Id, SiteName = user.Sites [0].Name, Printers = new List<PrintAgentPrinter> ()
				};
				Agents.Add (agent);
			}
			var token = Guid.NewGuid ().ToString ("N");
			sessions [token] = new Session { User = user, Agent = agent };
			return new AuthenticateResponse { IsAuthenticated = true, Token = token, Agent = agent };
		}

		/// <summary>The session of the request's bearer token (or the hub's access_token).</summary>
		public Session Session (HttpContext context)
		{
			var header = context.Request.Headers.Authorization.ToString ();
			var token = header.StartsWith ("Bearer ") ? header.Substring (7) : context.Request.Query ["access_token"].ToString ();
			return sessions.GetValueOrDefault (token);
		}

		/// <summary>Runs a call of a signed-in agent under the state's lock; 401 without a valid token.</summary>
		public IResult Call (HttpContext context, Func<Session, IResult> call)
		{
			lock (this) {
				var session = Session (context);
				return session == null ? Results.Unauthorized () : call (session);
			}
		}
	}
}
