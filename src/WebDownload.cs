using System;
using System.Net;

/// <summary>
/// A WebClient whose requests give up after the given time (milliseconds).
/// </summary>
public class WebDownload : WebClient
{
    private int timeout;

    public WebDownload() : this(10000)
    {
    }

    public WebDownload(int timeout)
    {
        this.timeout = timeout;
    }

    protected override WebRequest GetWebRequest(Uri address)
    {
        WebRequest request = base.GetWebRequest(address);
        if (request != null)
        {
            request.Timeout = timeout;
        }
        return request;
    }
}
