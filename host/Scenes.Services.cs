/*
 * Starts a GameServerStandIn on a free loopback port when GAME_SERVER_URL is unset, and points
 * that variable at it. Then it registers the builders for the login, character info, name entry
 * and social popups, each of which adds a new object holding that component.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        private static GameServerStandIn _server;

        /// <summary>
        /// Starts the game server stand-in on a free loopback port, its data file under the data folder, unless
        /// GAME_SERVER_URL already names a server; registers the popups the outside-service jobs open.
        /// </summary>
        static partial void RegisterServices()
        {
            // A second call never starts another server, because _server is already set; a URL set
            // beforehand means no server is started here.
            if (_server == null && string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_URL")))
            {
                _server = new GameServerStandIn();
                int port = FreePort();
                Directory.CreateDirectory(Engine.DataPath);
                _server.Start(port, Path.Combine(Engine.DataPath, "game-server.json"));
                Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port);
            }
            Engine.RegisterPrefab("LoginDialog", () => Add<LoginDialog>().gameObject);
            Engine.RegisterPrefab("SelectMap/InfoCharacter", () => Add<InfoCharacterController>().gameObject);
            Engine.RegisterPrefab("EnterName", () => Add<EnterNameChaoGate>().gameObject);
            Engine.RegisterPrefab("DialogSocial", () =>
            {
                DialogSocial social = Add<DialogSocial>();
                social._txtCollectFanpage = Under<Text>(social);
                social._txtCollectGroup = Under<Text>(social);
                return social.gameObject;
            });
        }

        public static int FreePort()
        {
            // Port 0 lets the operating system choose an unused loopback port; the listener is
            // stopped again so that port is free for Start to bind.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
