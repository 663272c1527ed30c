using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using PrintAgent.Models;

namespace PrintAgent.Core
{
	public delegate void StatusChangingHandler (ConnectionStateEnum oldState, ConnectionStateEnum newState);

	public delegate void PrintRequestReceivedHandler ();

	/// <summary>
	/// The SignalR connection to the server's print hub, signed in with the sign-in token and
	/// reconnecting by itself. Events are raised outside any lock.
	/// </summary>
	public static class PrintConnection
	{
		private static readonly object sync = new object ();
		private static readonly object stateSync = new object ();
		private static volatile HubConnection connection;
		private static ConnectionStateEnum state = ConnectionStateEnum.Disconnected;

		public static event StatusChangingHandler StatusChanging;

		public static event PrintRequestReceivedHandler PrintRequestReceived;

		public static string CurrentConnectionState {
			get { return state.ToString (); }
		}

		/// <summary>
		/// Starts the connection unless it is connected (force: drops it and starts again); returns
		/// when it is connected or has failed.
		/// </summary>
		public static void Reconnect (bool force)
		{
			var changes = new List<ConnectionStateEnum []> ();
			lock (sync)
			{
				if (!force && connection != null && connection.State == HubConnectionState.Connected)
					return;
				var old = connection;
				connection = null;
				if (old != null)
					old.DisposeAsync ().AsTask ().Wait ();

				var current = new HubConnectionBuilder ()
					.WithUrl (Settings.ServerUrl + "hubs/print", options => options.AccessTokenProvider = () => Task.FromResult (Settings.Proxy?.Token))
					.WithAutomaticReconnect ()
					.Build ();
				current.On ("PrintRequest", () => PrintRequestReceived?.Invoke ());
				current.Reconnecting += error => Changed (current, ConnectionStateEnum.Reconnecting);
				current.Reconnected += id => Changed (current, ConnectionStateEnum.Connected);
				current.Closed += error => Changed (current, ConnectionStateEnum.Disconnected);
				connection = current;

				changes.Add (SetState (ConnectionStateEnum.Connecting));
				try
				{
					current.StartAsync ().Wait ();
					changes.Add (SetState (ConnectionStateEnum.Connected));
				}
				catch (Exception ex)
				{
					TraceWriter.Write (new Exception ("Failed to connect to " + Settings.ServerUrl + "hubs/print", ex));
					changes.Add (SetState (ConnectionStateEnum.Disconnected));
				}
			}
			foreach (var change in changes)
				Raise (change);
		}

		/// <summary>
		/// A state change of the hub connection itself, raised off the connection's own thread so
		/// a handler that waits for the UI does not hold the connection up.
		/// </summary>
		private static Task Changed (HubConnection source, ConnectionStateEnum newState)
		{
			// Not under sync: Reconnect holds it while a dropped connection closes.
			if (source != connection)
				return Task.CompletedTask;
			var change = SetState (newState);
			return Task.Run (() => Raise (change));
		}

		private static ConnectionStateEnum [] SetState (ConnectionStateEnum newState)
		{
			lock (stateSync)
			{
				var change = new [] { state, newState };
				state = newState;
				return change;
			}
		}

		private static void Raise (ConnectionStateEnum [] change)
		{
			if (change [0] != change [1])
				StatusChanging?.Invoke (change [0], change [1]);
		}
	}
}
