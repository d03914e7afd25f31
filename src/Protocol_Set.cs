using System.Net.Http;
using UnityEngine;

namespace MergeAndRun
{
    /// <summary>
    /// The requests to the game server, at the server URL set in the inspector.
    /// </summary>
    public class Protocol_Set : MonoBehaviour
    {
        [SerializeField]
        private string server_URL;

        /// <summary>
        /// Sends the member check, the device's identifier, and marks it sent for this run.
        /// </summary>
        public void Protocol_check_member_Req()
        {
            using (HttpClient client = new HttpClient())
            {
                client.PostAsync(server_URL + "check_member", new StringContent(SystemInfo.deviceUniqueIdentifier)).Result.EnsureSuccessStatusCode();
            }

            GamePlaydatas.isFirstProtocol_Send = true;
        }
    }
}
