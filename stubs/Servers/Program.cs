// Console entry of the server stand-ins: `SyriraStubServers central <port> [dataFolder]` runs the Central
// Service stand-in, `SyriraStubServers experience <port>` the experience server stand-in, `SyriraStubServers invite
// <port>` the invite service stand-in, until Enter is pressed.
namespace Syrira.Stubs.Servers
{
    #region

    using System;
    using Syrira.Stubs.Servers.CentralService;
    using Syrira.Stubs.Servers.ExperienceService;
    using Syrira.Stubs.Servers.InviteService;

    #endregion

    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length >= 2 && args[0] == "central")
            {
                using (var central = CentralServiceStandIn.Start(int.Parse(args[1]), args.Length > 2 ? args[2] : null))
                {
                    Console.WriteLine("Central Service stand-in at {0}. Press Enter to stop.", central.Address);
                    Console.ReadLine();
                }

                return 0;
            }

            if (args.Length >= 2 && args[0] == "experience")
            {
                using (var experience = ExperienceServiceStandIn.Start(int.Parse(args[1])))
                {
                    Console.WriteLine("Experience server stand-in at {0}. Press Enter to stop.", experience.Address);
                    Console.ReadLine();
                }

                return 0;
            }

            if (args.Length >= 2 && args[0] == "invite")
            {
                using (var invite = InviteServiceStandIn.Start(int.Parse(args[1])))
                {
                    Console.WriteLine("Invite service stand-in at {0}. Press Enter to stop.", invite.Address);
                    Console.ReadLine();
                }

                return 0;
            }

            Console.WriteLine("usage: SyriraStubServers central <port> [dataFolder] | experience <port> | invite <port>");
            return 1;
        }
    }
}
