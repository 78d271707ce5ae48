// Stand-in servers for the hosts the client talks to (see README, "Stand-ins"). Not the real servers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using JiHuaStubs.BackEnd;
using JiHuaStubs.IM;
using JiHuaStubs.QQ;

namespace JiHuaStubs
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var options = new Dictionary<string, string>();
            var words = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i].StartsWith("--") && i + 1 < args.Length)
                {
                    options[args[i].Substring(2)] = args[++i];
                }
                else
                {
                    words.Add(args[i]);
                }
            }
            string command = words.Count > 0 ? words[0] : "";
            string data;
            if (!options.TryGetValue("data", out data))
            {
                data = "stubs/data";
            }
            string value;
            try
            {
                switch (command)
                {
                    case "backend":
                        // backend [--port 18080] [--data stubs/data]
                        using (var server = new BackEndServer(data, options.TryGetValue("port", out value) ? int.Parse(value) : 18080))
                        {
                            server.Start();
                            Console.WriteLine("back-end stand-in on {0}, data in {1}; Ctrl+C stops it", server.Url, server.Store.DataFolder);
                            WaitForCtrlC();
                        }
                        return 0;
                    case "im":
                        // im [--port 8201] [--image-port 8202] [--data stubs/data]: the IM and image server stand-ins,
                        // signing in with the sessions of the back-end stand-in's data folder
                        using (var im = ImBackEnd.CreateServer(new BackEndStore(data)))
                        using (var images = new ImImageServer())
                        {
                            var imAt = im.Start(options.TryGetValue("port", out value) ? int.Parse(value) : 8201);
                            var imagesAt = images.Start(options.TryGetValue("image-port", out value) ? int.Parse(value) : 8202);
                            Console.WriteLine("IM stand-in on {0}, image stand-in on {1}, sessions from {2}; Ctrl+C stops them", imAt, imagesAt, data);
                            WaitForCtrlC();
                        }
                        return 0;
                    case "qq":
                        // qq [--port 18091] [--data stubs/data]: the QQ client stand-in, one folder per group under <data>/qq
                        using (var qq = new QQClientStandIn(System.IO.Path.Combine(data, "qq"), options.TryGetValue("port", out value) ? int.Parse(value) : 18091))
                        {
                            qq.Start();
                            Console.WriteLine("QQ client stand-in on {0}, received items in {1}; Ctrl+C stops it", qq.Url, qq.DataFolder);
                            WaitForCtrlC();
                        }
                        return 0;
                    case "adduser":
                        // adduser <name> <password> <type> <dl 0|1> [--product ssc] [--lottery CQSSC] [--owner name]
                        if (words.Count < 5)
                        {
                            break;
                        }
                        var account = new BackEndStore(data).CreateAccount(words[1], words[2], words[3], words[4] == "1",
                            options.TryGetValue("product", out value) ? value : "ssc",
                            options.TryGetValue("lottery", out value) ? value : null,
                            options.TryGetValue("owner", out value) ? value : null);
                        Console.WriteLine("account {0} ({1}) created, unpaid", account.UserName, account.UserID);
                        return 0;
                    case "adddraw":
                        // adddraw <lottery> <stage> <values e.g. 1,2,3,4,5> [--time "yyyy-MM-dd HH:mm:ss"]
                        if (words.Count < 4)
                        {
                            break;
                        }
                        var time = options.TryGetValue("time", out value) ? DateTime.Parse(value, CultureInfo.InvariantCulture) : DateTime.Now;
                        var draw = new BackEndStore(data).AddDraw(words[1], int.Parse(words[2]), words[3], time);
                        Console.WriteLine("draw {0}: {1}", draw.FullStageNumber, draw.StageOpenFullValue);
                        return 0;
                    case "gendraws":
                        // gendraws <lottery> <count>
                        if (words.Count < 3)
                        {
                            break;
                        }
                        foreach (var d in new BackEndStore(data).GenerateDraws(words[1], int.Parse(words[2])))
                        {
                            Console.WriteLine("draw {0}: {1}", d.FullStageNumber, d.StageOpenFullValue);
                        }
                        return 0;
                    case "addchannel":
                        // addchannel <lottery> <name> <compute type> <position> <play type> [--notes 1] [--results 5] [--range 3] [--expression e]
                        if (words.Count < 6)
                        {
                            break;
                        }
                        var channel = new BackEndPlanChannels(data).Add(words[1], words[2], words[3], words[4], words[5],
                            options.TryGetValue("notes", out value) ? int.Parse(value) : 1,
                            options.TryGetValue("results", out value) ? int.Parse(value) : 5,
                            options.TryGetValue("range", out value) ? int.Parse(value) : 3,
                            options.TryGetValue("expression", out value) ? value : "null");
                        Console.WriteLine("channel {0}: {1}", channel.PlanChannelID, channel.PlanChannelName);
                        return 0;
                    case "apply":
                        // apply <from user> <to user> <remark>
                        if (words.Count < 4)
                        {
                            break;
                        }
                        var apply = new BackEndStore(data).AddApply(words[1], words[2], words[3]);
                        Console.WriteLine("apply {0} waiting", apply.ApplyID);
                        return 0;
                }
            }
            catch (ArgumentException ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
            Console.Error.WriteLine("usage: JiHuaStubs <command> ... [--data folder]");
            Console.Error.WriteLine("  backend [--port 18080]                       the back-end stand-in (HTTP on 127.0.0.1)");
            Console.Error.WriteLine("  im [--port 8201] [--image-port 8202]         the IM and image server stand-ins (TCP on 127.0.0.1)");
            Console.Error.WriteLine("  qq [--port 18091]                             the QQ client stand-in (HTTP on 127.0.0.1, a folder per group)");
            Console.Error.WriteLine("  adduser <name> <password> <type> <dl 0|1> [--product ssc] [--lottery code] [--owner name]");
            Console.Error.WriteLine("  adddraw <lottery> <stage> <values> [--time \"yyyy-MM-dd HH:mm:ss\"]");
            Console.Error.WriteLine("  gendraws <lottery> <count>");
            Console.Error.WriteLine("  addchannel <lottery> <name> <compute type> <position> <play type> [--notes n] [--results n] [--range n] [--expression e]");
            Console.Error.WriteLine("  apply <from user> <to user> <remark>");
            return 2;
        }

        /// <summary>Blocks until Ctrl+C (the servers then stop as their using blocks end).</summary>
        private static void WaitForCtrlC()
        {
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
        }
    }
}
