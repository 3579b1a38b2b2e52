using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Ball2k.Tests
{
    /// <summary>
    /// Runs the player as a person would: a child process fed commands on standard input, with a
    /// data folder of its own; the output and the saved PlayerPrefs are read back.
    /// </summary>
    public sealed class PlayerRun
    {
        public string DataDir { get; private set; }
        public string Output { get; private set; }

        public PlayerRun(string dataDir = null)
        {
            DataDir = dataDir ?? Directory.CreateTempSubdirectory("ball2k-").FullName;
        }

        public static PlayerRun Play(string commands, bool testScene = false)
        {
            return new PlayerRun().Again(commands, testScene);
        }

        /// <summary>Starts the player again on the same data folder.</summary>
        public PlayerRun Again(string commands, bool testScene = false)
        {
            ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll") + (testScene ? " --test-scene" : ""))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            info.Environment["BALL2K_DATA"] = DataDir;
            using (Process process = Process.Start(info))
            {
                var stderr = process.StandardError.ReadToEndAsync();
                var stdout = process.StandardOutput.ReadToEndAsync();
                process.StandardInput.Write(commands.Replace("\r", "") + "\nquit\n");
                process.StandardInput.Close();
                Assert.True(process.WaitForExit(240000), "the player did not end");
                Output = stdout.Result + stderr.Result;
            }
            return this;
        }

        public Dictionary<string, JsonElement> Prefs()
        {
            return JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(Path.Combine(DataDir, "playerprefs.json")));
        }

        /// <summary>The saved BASE_INFO, as the game wrote it.</summary>
        public JsonElement BaseInfo()
        {
            return JsonDocument.Parse(Prefs()["BASE_INFO"].GetString()).RootElement;
        }

        /// <summary>Test setup: changes the saved BASE_INFO (a bare one where none is saved) before the next run.</summary>
        public PlayerRun EditSave(Action<JsonObject> edit)
        {
            string path = Path.Combine(DataDir, "playerprefs.json");
            JsonObject prefs = File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)).AsObject() : new JsonObject();
            JsonObject info = JsonNode.Parse(prefs.ContainsKey("BASE_INFO") ? (string)prefs["BASE_INFO"] : "{\"Level\":1,\"CurExp\":0.0,\"Score\":0,\"HighestScore\":0,\"Mission\":1,\"CurBallsInfo\":\"\"}").AsObject();
            edit(info);
            prefs["BASE_INFO"] = info.ToJsonString();
            File.WriteAllText(path, prefs.ToJsonString());
            return this;
        }

        /// <summary>What each "show" ending in that name printed, in order: shown, hidden or none.</summary>
        public string[] Shown(string name)
        {
            return Regex.Matches(Output, "show [^\\n]*" + Regex.Escape(name) + ": (shown|hidden|none)").Select(m => m.Groups[1].Value).ToArray();
        }

        public void Shows(string text)
        {
            Assert.True(Output.Contains(text), "expected in the player's output: " + text + "\n--- output ---\n" + Tail());
        }

        public void DoesNotShow(string text)
        {
            Assert.False(Output.Contains(text), "not expected in the player's output: " + text + "\n--- output ---\n" + Tail());
        }

        private string Tail()
        {
            return Output.Length > 6000 ? Output.Substring(Output.Length - 6000) : Output;
        }
    }

    /// <summary>
    /// One game server stand-in for the player tests, on the port that Config/Application names.
    /// </summary>
    public sealed class GameServerFixture : IDisposable
    {
        private readonly Process process;

        public GameServerFixture()
        {
            ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "GameServer.dll") + " 8095")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            process = Process.Start(info);
            string line = process.StandardOutput.ReadLine();
            // Null: the port is taken, by a server stand-in started by hand on this machine.
            Assert.True(line == null || line.Contains("listening"), line);
            new Thread(() => { while (process.StandardOutput.ReadLine() != null) { } }) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            if (!process.HasExited)
            {
                process.Kill();
            }
            process.WaitForExit();
        }
    }

    [CollectionDefinition("player")]
    public class PlayerCollection : ICollectionFixture<GameServerFixture>
    {
    }
}
