// Console entry of the server stand-ins: `SyriraStubServers central <port> [dataFolder]` runs the Central
// Service stand-in, `SyriraStubServers invite <port>` the invite service stand-in, `SyriraStubServers updates <port>
// <folder>` the update web host over the folder, until Enter is pressed.
namespace Syrira.Stubs.Servers
{
    #region

    using System;
    using Syrira.Stubs.Servers.CentralService;
    using Syrira.Stubs.Servers.InviteService;
    using Syrira.Stubs.UpdateServer;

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

            if (args.Length >= 2 && args[0] == "invite")
            {
                using (var invite = InviteServiceStandIn.Start(int.Parse(args[1])))
                {
                    Console.WriteLine("Invite service stand-in at {0}. Press Enter to stop.", invite.Address);
                    Console.ReadLine();
                }

                return 0;
            }

            if (args.Length >= 3 && args[0] == "updates")
            {
                using (var updates = new UpdateServer(args[2], int.Parse(args[1])))
                {
                    Console.WriteLine("Update server stand-in at {0} over {1}. Press Enter to stop.", updates.BaseAddress, args[2]);
                    Console.ReadLine();
                }

                return 0;
            }

            Console.WriteLine("usage: SyriraStubServers central <port> [dataFolder] | invite <port> | updates <port> <folder>");
            return 1;
        }
    }
}
