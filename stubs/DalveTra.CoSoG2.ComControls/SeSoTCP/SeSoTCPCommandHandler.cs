// Stand-in for the framework's TCP command server: it listens on 127.0.0.1 at the port of the start
// argument --SeSoTCP:Port=<number> and answers one command a line, fields separated by ';'.
// RdpLevelHelper below is the plain stand-in for the STM32 programmer: none is ever attached.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows;
using DalveTra.Core.Diagnostics;
using DalveTra.Core.StartupHelper;
using DalveTra.Core.Threading;
using DalveTra.CoSoG2.InterfaceManager;
using DalveTra.MeCom.Core;

namespace DalveTra.CoSoG2.SeSoTCP
{
    public class SeSoTCPCommandHandler
    {
        private TcpListener listener;
        private ThreadCreator listenThread;

        /// <summary>Every handler is asked; a handler returns null for a command that is not its own.</summary>
        public static event Func<List<string>, List<string>> OnProcessCustomCommand;

        public event EventHandler<string> OnImportConfigCommand;

        public event EventHandler<string> OnExportConfigCommand;

        public event Func<List<string>, List<string>> OnProcessJtagRdpCommand;

        public Window FirmwareUpdaterWindow { get; set; }

        public ConnectionCriteria LiveConnectionCriteria { get; set; }

        public void Initialize()
        {
            string portText = StartupArgumentHandler.Arguments.FirstOrDefault(a => a.GroupName == "SeSoTCP" && a.KeyValue.Key == "Port").KeyValue.Value;
            if (!int.TryParse(portText, out int port))
            {
                TraceLog.Info("No start argument --SeSoTCP:Port=<number>: no command server runs");
                return;
            }
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            TraceLog.Info("Command server listens on 127.0.0.1:{0}", port);
            listenThread = new ThreadCreator(Listen, "SeSoTCP Listener");
            listenThread.Start();
        }

        private void Listen()
        {
            CancellationToken token = listenThread.CancellationToken;
            token.Register(listener.Stop);
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    ThreadCreator clientThread = null;
                    clientThread = new ThreadCreator(() => Serve(client, clientThread.CancellationToken), "SeSoTCP Client");
                    clientThread.Start();
                }
            }
            catch (Exception) when (token.IsCancellationRequested)
            {
            }
        }

        private void Serve(TcpClient client, CancellationToken token)
        {
            token.Register(client.Close);
            try
            {
                using (client)
                using (var reader = new StreamReader(client.GetStream(), Encoding.UTF8))
                using (var writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { AutoFlush = true })
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        List<string> fields = line.Split(';').ToList();
                        writer.WriteLine(string.Join(";", fields.Take(1).Concat(Process(fields))));
                    }
                }
            }
            catch (Exception ex) when (ex is IOException || token.IsCancellationRequested)
            {
                // The client disconnected or the application ends.
            }
        }

        private List<string> Process(List<string> fields)
        {
            if (fields.Count < 2)
                return new() { "Error: Unknown command" };
            List<string> reply;
            try
            {
                switch (fields[1])
                {
                    case "ImportConfig":
                        OnImportConfigCommand?.Invoke(this, fields[2]);
                        return new() { "OK" };
                    case "ExportConfig":
                        OnExportConfigCommand?.Invoke(this, fields[2]);
                        return new() { "OK" };
                    case "JtagRdp":
                        reply = OnProcessJtagRdpCommand?.Invoke(fields);
                        break;
                    default:
                        reply = OnProcessCustomCommand?.GetInvocationList()
                            .Select(handler => ((Func<List<string>, List<string>>)handler)(fields)).ToList()
                            .FirstOrDefault(r => r != null);
                        break;
                }
            }
            catch (Exception ex)
            {
                return new() { "Error: " + ex.Message };
            }
            return reply ?? new() { "Error: Unknown command " + fields[1] };
        }
    }
}

namespace DalveTra.CoSoG2.SeSoTCP.STM32Tool
{
    public class RdpLevelHelper
    {
        public RdpLevelHelper(MeComQuerySet querySet) { }

        public List<string> ProcessCommand(List<string> rxFields) => new() { "Error: No programmer attached" };
    }
}
