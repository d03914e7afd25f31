// Stand-in for the InternetReachabilityVerifier plug-in: in Awake it requests its verify URL and is
// NetVerified when the answer is 200, else Offline.
using System.Net.Http;
using UnityEngine;

public class InternetReachabilityVerifier : MonoBehaviour
{
    public enum Status { Offline, NetVerified }

    [SerializeField]
    private string verifyURL;

    public Status CurrentNetStatus { get; private set; }

    void Awake()
    {
        try
        {
            using (HttpClient client = new HttpClient { Timeout = System.TimeSpan.FromSeconds(5) })
            {
                HttpResponseMessage answer = client.GetAsync(verifyURL).Result;
                CurrentNetStatus = (int)answer.StatusCode == 200 ? Status.NetVerified : Status.Offline;
            }
        }
        catch (System.AggregateException)
        {
            CurrentNetStatus = Status.Offline;
        }
    }
}
