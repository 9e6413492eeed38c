// Stand-in for UnityEngine.Ping: an ICMP echo to this machine; addresses are mapped through UnityWebRequest.HostMap and others are not sent.
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
    public sealed class Ping
    {
        readonly Task<int> reply;

        public Ping(string address)
        {
            string target = UnityWebRequest.MapAddress(address);
            // Remote addresses finish at once with time -1; Unity pings them.
            reply = target == null ? Task.FromResult(-1) : UnityWebRequest.Track(Send(target));
        }

        public bool isDone => reply.IsCompleted;
        public int time => reply.IsCompleted ? reply.Result : -1;

        static async Task<int> Send(string address)
        {
            try
            {
                using System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping();
                System.Net.NetworkInformation.PingReply r = await ping.SendPingAsync(address, 2000).ConfigureAwait(false);
                return r.Status == System.Net.NetworkInformation.IPStatus.Success ? (int)r.RoundtripTime : -1;
            }
            catch (System.Net.NetworkInformation.PingException)
            {
                return -1;
            }
        }
    }
}
