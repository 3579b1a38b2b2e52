/*
 * Checks the game's own classes in-process, without the player or the game server, one rule per
 * test. Each test sets up its objects, drives them through their public calls (reflection for one
 * non-public Start) and reads back values or Unity log lines. Log capture hangs a handler on
 * UnityEngine.Application.logMessageReceived and removes it in a finally, so no later test gets
 * its entries. One test sets the static current locale and restores it to simplified Chinese.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Mmo.Shell;
using Xunit;

namespace Ball2k.Tests
{
    /// <summary>Rules the jobs rest on, through the game's classes directly (no player, no server).</summary>
    public class RuleTests
    {
        /// <summary>
        /// Command bean: methods marked ShellMethod become commands, named after the method unless
        /// the attribute gives a name.
        /// </summary>
        public class GmBean
        {
            [ShellMethod]
            public int Add(int a, int b)
            {
                return a + b;
            }

            [ShellMethod("say")]
            public string Say(string text, int[] times)
            {
                return text + ":" + times.Sum();
            }
        }

        /// <summary>
        /// Carries a second command called "Add", so registering it together with GmBean must fail.
        /// </summary>
        public class DupBean
        {
            [ShellMethod("Add")]
            public void Other()
            {
            }
        }

        [Fact]
        public void ShellLexesParsesRegistersAndRunsCommands()
        {
            Cmd cmd = new CmdParser().Parse("give\u30005 -q --all=1 \"gold  bar\"  x");
            Assert.Equal("give", cmd.Name);
            Assert.Equal(new[] { "5", "gold  bar", "x" }, Enumerable.Range(0, 3).Select(cmd.Arguments.Get));
            Assert.False(cmd.Arguments.Has(3));
            // Asking for an argument past the end throws a plain Exception, while Has(3) reports
            // false.
            Assert.Throws<Exception>(() => cmd.Arguments.Get(3));
            // Input that is only whitespace parses to null, not to an empty command.
            Assert.Null(new CmdParser().Parse("  \t "));
            // Position 4 is the index of the opening quote in say "hi (s=0, a=1, y=2, space=3).
            Assert.Equal("not found end quotation startPos:4",
                Assert.Throws<ShellException>(() => new CmdParser().Parse("say \"hi")).Message);

            var registrar = new StandardMethodTargetRegistrar();
            registrar.AddCommandBean(new GmBean());
            var registry = new ConfigurableCommandRegistry();
            registrar.Register(registry);
            // Ordinal order puts the uppercase "Add" before "say".
            Assert.Equal(new[] { "Add", "say" }, registry.ListCommands.Keys.OrderBy(k => k, StringComparer.Ordinal));
            MethodTarget add = registry.ListCommands["Add"];
            registrar.AddCommandBean(new DupBean());
            // The same name from two beans makes Register throw ArgumentException.
            Assert.Throws<ArgumentException>(() => registrar.Register(new ConfigurableCommandRegistry()));
            var dup = new ConfigurableCommandRegistry();
            dup.Register("Add", add);
            // A registry keeps the first target under a name and rejects a second one. The message
            // quotes the name, and the first entry stays in place.
            Assert.Contains("'Add'", Assert.Throws<ArgumentException>(() => dup.Register("Add", MethodTarget.Of(null, null))).Message);
            Assert.Same(add, dup.ListCommands["Add"]);

            var shell = new Shell();
            var one = new StandardMethodTargetRegistrar();
            one.AddCommandBean(new GmBean());
            // Attached before Initialize; the inputs below need Add and say to resolve.
            shell.Registrar += one.Register;
            shell.Initialize();
            var logs = new List<string>();
            UnityEngine.Application.LogCallback onLog = (text, stack, type) => logs.Add(text);
            UnityEngine.Application.logMessageReceived += onLog;
            try
            {
                shell.OnInput("Add 2 40");
                // A missing int argument is filled with 0, so "Add 5" evaluates 5 + 0 = 5.
                shell.OnInput("Add 5");
                // "x" cannot convert to int, so a parse error is logged and the method never runs;
                // no "Evaluate 1" line appears.
                shell.OnInput("Add x 1");
                // The JSON-like [1,2,3] is converted to int[], and its sum of 6 is joined to the
                // text.
                shell.OnInput("say \"two words\" [1,2,3]");
                shell.OnInput("nope 1");
                // An unclosed quote from OnInput is handled inside the shell, because an exception
                // here would fail the test.
                shell.OnInput("say \"hi");
            }
            finally
            {
                UnityEngine.Application.logMessageReceived -= onLog;
            }
            Assert.Contains("[Shell] Evaluate 42.", logs);
            Assert.Contains("[Shell] Evaluate 5.", logs);
            Assert.Contains(logs, l => l.StartsWith("[Shell] Parse Arg Error"));
            Assert.DoesNotContain("[Shell] Evaluate 1.", logs);
            Assert.Contains("[Shell] Evaluate two words:6.", logs);
            Assert.Contains("[Shell] Not found cmd handler nope -- nope 1", logs);
        }

        [Fact]
        public async Task GameHttpService2SendsEachOfTwoMessagesAndAnErrorStatusOrADownServerEndsInAWarning()
        {
            var mapping = new TwoWayMessageMapping();
            mapping.AddMapping(MessageType.system_keep_alive, typeof(CsSystem_keep_alive), typeof(ScSystem_keep_alive));
            var service = new GameHttpService2 { TwoWayMessageMapping = mapping };
            // Binding to port 0 obtains a free port, which is released at once so the HttpListener
            // can claim it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            var bodies = new List<string>();
            Task serve = Task.Run(() =>
            {
                // Exactly two requests are served, each answered with status 500.
                for (int i = 0; i < 2; i++)
                {
                    HttpListenerContext ctx = listener.GetContext();
                    bodies.Add(new System.IO.StreamReader(ctx.Request.InputStream).ReadToEnd());
                    ctx.Response.StatusCode = 500;
                    ctx.Response.Close();
                }
            });
            var logs = new List<string>();
            // The lock is there because log lines may arrive from threads other than the test's.
            UnityEngine.Application.LogCallback onLog = (text, stack, type) => { lock (logs) { logs.Add(text); } };
            UnityEngine.Application.logMessageReceived += onLog;
            try
            {
                service.ServiceUrl = "http://127.0.0.1:" + port + "/";
                service.SendMessage(new CsSystem_keep_alive { clientTimeMillis = "1" });
                service.SendMessage(new CsSystem_keep_alive { clientTimeMillis = "2" });
                // Waits up to 10 s for both requests to reach the listener before it is stopped.
                await serve.WaitAsync(TimeSpan.FromSeconds(10));
                listener.Stop();
                // With the listener stopped, this send hits a closed port and should end in a
                // response-error log.
                service.SendMessage(new CsSystem_keep_alive { clientTimeMillis = "3" });
                // Polls up to 100 times at 100 ms (10 s in all) until three "Response Error."
                // lines are logged: one per 500 answer and one for the down server.
                for (int i = 0; i < 100 && logs.Count(l => l.StartsWith("[HTTP] Response Error.")) < 3; i++)
                {
                    await Task.Delay(100);
                }
            }
            finally
            {
                UnityEngine.Application.logMessageReceived -= onLog;
            }
            // The captured digits are sorted, so the check does not depend on the order in which
            // the two requests arrived.
            Assert.Equal(new[] { "1", "2" }, bodies.Select(b => System.Text.RegularExpressions.Regex.Match(b, "clientTimeMillis\":\"(\\d)").Groups[1].Value).OrderBy(t => t));
            Assert.Equal(2, logs.Count(l => l == "[HTTP] Response: 500 -- "));
            Assert.Equal(3, logs.Count(l => l.StartsWith("[HTTP] Response Error.")));
        }

        [Fact]
        public void ConvertUtilsConvertsScalarsAndJsonArrays()
        {
            Assert.Equal(42, ConvertUtils.ConvertTo("42", typeof(int)));
            Assert.Equal(7L, "7".ConvertTo<long>());
            Assert.Equal("3", ConvertUtils.ConvertTo(3, typeof(string)));
            object same = new List<int>();
            Assert.Same(same, ConvertUtils.ConvertTo(same, typeof(List<int>)));
            Assert.Equal(new[] { 1, 2, 3 }, ConvertUtils.ConvertTo("[1,2,3]", typeof(int[])));
            Assert.Equal(new[] { "a", "b" }, ConvertUtils.ConvertTo("[\"a\",\"b\"]", typeof(string[])));
            Assert.Equal(new[] { 0.5, 2.0 }, ConvertUtils.ConvertTo("[0.5,2]", typeof(double[])));
            // Takes an already parsed LitJson value, so arrays can be converted without going
            // through a string.
            Assert.Equal(new[] { 1, 2 }, LitJsonUtils.ConvertTo(LitJson.JsonMapper.ToObject("[1,2]"), typeof(int[])));

            // Null, an object with no conversion path, an element type with no array support (long
            // here), a JSON object and cut-off JSON all come back as null rather than throwing.
            Assert.Null(ConvertUtils.ConvertTo(null, typeof(int)));
            Assert.Null(ConvertUtils.ConvertTo(new object(), typeof(int)));
            Assert.Null(ConvertUtils.ConvertTo("[1]", typeof(long[])));
            Assert.Null(ConvertUtils.ConvertTo("{\"a\":1}", typeof(int[])));
            Assert.Null(ConvertUtils.ConvertTo("[1,", typeof(int[])));
            // A scalar string that is not a number throws FormatException instead of returning
            // null.
            Assert.Throws<FormatException>(() => ConvertUtils.ConvertTo("x", typeof(int)));
            Assert.Throws<NullReferenceException>(() => ((object)null).ConvertTo<int>());
        }

        [Fact]
        public void ReflectionPrintsPublicPropertiesAndPassesOverIndexers()
        {
            // List<int> has an indexer; the dump must skip it and still print the public Count
            // property.
            Assert.Contains("Count = 2", new List<int> { 1, 2 }.ToStringReflection());
        }

        [Fact]
        public void UtilLoadsAnAssetAgainWhenTheCachedOneWasDestroyed()
        {
            var cached = new UnityEngine.Object[] { Util.GetGameBallMesh("RuleMesh", "RuleTests/Mesh"), Util.GetObjPrefabs("RuleObj", "RuleTests/Obj"),
                Util.GetSpritePrefabs("RuleSprite", "RuleTests/Sprite"), Util.GetTexture2DPrefabs("RuleTexture", "RuleTests/Texture") };
            var fresh = new UnityEngine.Object[] { new UnityEngine.Mesh(), new UnityEngine.GameObject("", false), new UnityEngine.Sprite(), new UnityEngine.Texture2D() };
            // The key is built from the cached object's name, so the refetch only finds the fresh
            // asset if that name matches the last path segment.
            for (int i = 0; i < cached.Length; i++)
            {
                cached[i].destroyed = true;
                UnityEngine.Resources.registered["RuleTests/" + cached[i].name] = fresh[i];
            }
            Assert.Same(fresh[0], Util.GetGameBallMesh("RuleMesh", "RuleTests/Mesh"));
            Assert.Same(fresh[1], Util.GetObjPrefabs("RuleObj", "RuleTests/Obj"));
            Assert.Same(fresh[2], Util.GetSpritePrefabs("RuleSprite", "RuleTests/Sprite"));
            Assert.Same(fresh[3], Util.GetTexture2DPrefabs("RuleTexture", "RuleTests/Texture"));
        }

        [Fact]
        public void RippleWaterDisturbsTheCircleAndSpreadsIt()
        {
            var water = new RippleWater { RippleMat = new UnityEngine.Material() };
            // Start is non-public and builds the ripple buffers and the _BumpMap normal texture,
            // so it must run before any ripple call.
            typeof(RippleWater).GetMethod("Start", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(water, null);
            var normals = (UnityEngine.Texture2D)water.RippleMat.props["_BumpMap"];
            // The grid is 75 cells wide; a point at (300, 600) of size 2 is centred on cell (30, 60).
            water.AddRipplePoint(300, 600, 2, 128);
            water.BufToColor();
            water.AplyNormalTex();
            // Pixels are indexed row * 75 + column, so 60 * 75 + 31 = 4531 is cell (31, 60), one
            // to the right of the disturbed centre.
            Assert.Equal(0, normals.pixels[60 * 75 + 31].g);
            // Pixel 0, far from the point, keeps the untouched value.
            Assert.Equal(128, normals.pixels[0].g);

            water.RippleSpread();
            water.BufToColor();
            water.AplyNormalTex();
            // One spread step carries the disturbance outward, reaching cell (32, 60).
            Assert.Equal(66, normals.pixels[60 * 75 + 32].g);
        }

        [Fact]
        public void IntWeightGroupRandomPicksByWeight()
        {
            // An empty group returns null.
            Assert.Null(new IntWeightGroupRandom<string>().Next());
            var single = new IntWeightGroupRandom<string>();
            single.AddItem(0, "zero");
            // Zero and negative weights are never picked, so "only" is the sole candidate.
            single.AddItem(-2, "negative");
            single.AddItem(5, "only");
            Assert.Equal("only", single.Next());

            var group = new IntWeightGroupRandom<string>();
            group.AddItem(3, "a");
            group.AddItem(0, "never");
            group.AddItem(1, "b");
            var counts = Enumerable.Range(0, 4000).Select(i => group.Next()).GroupBy(s => s).ToDictionary(g => g.Key, g => g.Count());
            Assert.Equal(new[] { "a", "b" }, counts.Keys.OrderBy(k => k));
            // Weights 3:1 over 4000 draws expect about 3000 of "a"; the range allows ±200.
            Assert.InRange(counts["a"], 2800, 3200);
        }

        [Fact]
        public void SaveDataDealAddsOnlyTheMissingKeysAndKeepsNestedValues()
        {
            // Keys missing from the saved info are added with defaults (Score becomes 0), while
            // existing values, nested arrays included, are kept.
            string info = SaveDataDeal.DealGetBaseInfo("{\"HighestScore\":5,\"KeyBoxList\":[{\"state\":1}],\"Level\":2}");
            LitJson.JsonData data = LitJson.JsonMapper.ToObject(info);
            Assert.Equal(0, (int)data["Score"]);
            Assert.Equal(5, (int)data["HighestScore"]);
            Assert.Equal(1, (int)data["KeyBoxList"][0]["state"]);
            Assert.Equal(2, (int)data["Level"]);
            // Splitting on "Level" gives two parts, so the key appears once; a present key is
            // never added again.
            Assert.Equal(1, info.Split("\"Level\"").Length - 1);
        }

        [Fact]
        public void MessagesAreFoundFormattedAndFallBackToTheCode()
        {
            var source = new StaticMessageSource();
            source.AddMessage("hello", Locale.ENGLISH, "Hello {0}, you have {1}");
            source.AddMessage("hello", Locale.SIMPLIFIED_CHINESE, "你好 {0}");
            // One code may hold one message per locale; adding it again for the same locale
            // throws.
            Assert.Throws<ArgumentException>(() => source.AddMessage("hello", Locale.ENGLISH, "again"));

            var english = new MessageSourceAccessor(source, Locale.ENGLISH);
            Assert.Equal("Hello Bob, you have 3", english.GetMessage("hello", "Bob", 3));
            // An unknown code returns the code itself, as does a known code asked in a locale it
            // lacks (French below).
            Assert.Equal("missing", english.GetMessage("missing"));
            Assert.Equal("hello", source.GetMessage("hello", new object[] { "Bob" }, Locale.FRENCH));

            // With no locale given, the accessor follows LocaleContextHolder at each call, so
            // setting English changes its next answer.
            var current = new MessageSourceAccessor(source);
            Assert.Equal("你好 Bob", current.GetMessage("hello", "Bob"));
            LocaleContextHolder.SetLocale(Locale.ENGLISH);
            try
            {
                Assert.Equal("Hello Ann, you have 1", current.GetMessage("hello", "Ann", 1));
            }
            finally
            {
                // Restores simplified Chinese, the locale this test found in effect, so other
                // tests see the same starting state.
                LocaleContextHolder.SetLocale(Locale.SIMPLIFIED_CHINESE);
            }
        }
    }
}
