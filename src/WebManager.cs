/*
 * Performs HTTP requests from coroutines. DownLoadGet creates a persistent host GameObject on
 * first use and runs WebDownLoad on it. WebDownLoad retries a failed download a fixed number of
 * times, then either reports an error or, when failure is allowed, delivers an empty string.
 * Download is a separate coroutine that uses WWW for a single GET, or a POST with form fields,
 * with no retry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using UnityEngine;


public class WebManager : MonoBehaviour
{

  

    //超时时间 3秒
    static int TimeOut = 3000;
    //重新链接的次数
    static int TimeOutCount = 10;

    private static WebManager _instant;
    private void Awake()
    {

        // Keeps the host object alive across scene loads, so running coroutines are not stopped by
        // a scene change.
        DontDestroyOnLoad(this);
    }

    public static void DownLoadGet(string url, Action<string> callback, Action<int, string> errorCallBack, bool isCanFail = false)
    {
        // The host is created lazily, and later calls reuse the same component.
        if (_instant == null)
        {
            _instant = new GameObject("[ WebManager ]").AddComponent<WebManager>();
        }

        
        // This call always requests with isGET true and no parameters.
        _instant.StartCoroutine(WebDownLoad(url, null, callback, errorCallBack, true, isCanFail));
	}

    // 下载信息
    private class Web
    {
        System.Action<string> _callBack;

        System.Action<int, string> _errorCallBack;

        Dictionary<string, string> _param;

        bool IsGet;

        string Url;

        public Web(
		string url,
        Dictionary<string, string> param,
        System.Action<string> callback,
        Action<int, string> errorCallBack,
        bool isGet)
        {
            Url = url;
            _param = param;
            IsGet = isGet;
            _callBack = callback;
            _errorCallBack = errorCallBack;
        }
    }

	

	public static IEnumerator Download(
		string url, 
		Dictionary<string, string> param, 
		Action<string> callback, 
		Action<int, string> errorCallBack,
		bool isGET)
	{
		WWW www = null;

		if (isGET)
		{
			www = new WWW(url);
		}
		else
		{
			WWWForm form = new WWWForm();
			if (param != null)
			{
				foreach (var item in param)
				{
					form.AddField(item.Key, item.Value);
				}
			}
			www = new WWW(url,form);
		}
		
		
		yield return www;


		// Any non-empty error counts as failure. errorCallBack then always receives code 1, and
		// callback is not called.
		if (!string.IsNullOrEmpty(www.error))
		{
  
			if (errorCallBack != null)
				errorCallBack(1, www.error);

			Debug.LogError(www.error);
		}
		else
		{
			if (callback != null)
				callback(www.text);
		}
		// The WWW is disposed on both paths after the callbacks return.
		www.Dispose();
	}


    public static IEnumerator WebDownLoad(
    string url,
    Dictionary<string, string> param,
    Action<string> callback,
    Action<int, string> errorCallBack,
    bool isGET,
    bool isCanFail)
    {
        // 结束标记
        bool isLoadSucceed = false;

        // Set only when every retry has failed and isCanFail is false; isLoadSucceed also covers
        // the allowed-failure case.
        bool isLoadFail = false;

        // 请求次数
        int requestCount = 0;

        DownloadDataCompletedEventArgs loadArgs = null;

        // One WebDownload instance serves every attempt, so the completion handler attached below
        // stays subscribed across retries.
        WebDownload request = new WebDownload(TimeOut);

        Debug.Log(url);
        request.DownloadDataAsync(new Uri(url));
           request.DownloadDataCompleted += (obj,  args) =>
              {
                  loadArgs = args;

                  // A completion with no error that was not cancelled marks success. Otherwise the
                  // failure is counted: with TimeOutCount 10, the first nine failures restart the
                  // download and the tenth ends it.
                  if (args.Error == null && !args.Cancelled)
                  {
                      // 成功后设置 加载成功
                      isLoadSucceed = true;

                  }
                  else
                  {
                      // 错误 重新加载
                      if (++requestCount >= TimeOutCount)
                      {
                          if (isCanFail) // 可以使用缓存
                          {
                              // This is marked as success even though args still carries the
                              // error, so the code after the wait passes an empty string to
                              // callback.
                              isLoadSucceed = true;

                              return;
                          }

                          // The error code is chosen from the exception type, checked in the order
                          // below, and any other type falls back to the generic code.
                          int errorCode = 0;

                          //使用错误信息进行判断 及 回调
                          if (args.Error is System.ArgumentNullException)
                          {
                              errorCode = (int)WebDataManager.ErrorCode.ArgumentNullException;

                              Debug.LogError(" GetWebUrlFileData 参数为 null:  " + url + args.Error);
                          }
                          else if (args.Error is System.Net.WebException)
                          {
                              errorCode = (int)WebDataManager.ErrorCode.WebException;
                              Debug.LogError(" GetWebUrlFileData 通过组合构成的 URI BaseAddress 和 address 无效。- 或 -下载数据时出错。" + url + args.Error);
                          }
                          else if (args.Error is System.NotSupportedException)
                          {
                              errorCode = (int)WebDataManager.ErrorCode.NotSupportedException;
                              Debug.LogError(" GetWebUrlFileData NotSupportedException: " + url + args.Error);

                          }
                          else
                          {
                              errorCode = (int)WebDataManager.ErrorCode.Exception;

                              Debug.LogError("GetWebUrlFileData: " + args.Error);
                          }

                          isLoadFail = true;

                          if (errorCallBack != null)
                          {
                              errorCallBack(errorCode, args.Error.ToString());
                          }

                      }
                      else
                      {
                          // Cancels the failed attempt before starting the same URL again on the
                          // same request object.
                          request.CancelAsync();
                          request.DownloadDataAsync(new Uri(url));
                      }

                  }
              };
      

        // 等待请求数据
        yield return new WaitUntil(() => isLoadSucceed || isLoadFail);


        // Runs once the WaitUntil sees either flag set. On a hard failure nothing more happens
        // here, because errorCallBack already ran inside the handler.
        if (isLoadSucceed)
        {
            // Success here includes the allowed-failure case, so an error, a cancellation or a
            // missing result gives an empty string instead of decoded text.
            if (loadArgs.Error != null || loadArgs.Cancelled || loadArgs.Result == null)
            {
                callback(string.Empty);
            }
            else
            {

                // The response bytes are decoded as UTF-8.
                string responseStr = System.Text.Encoding.UTF8.GetString(loadArgs.Result);

                callback(responseStr);
            }

            Debug.Log("下载成功");
        }


    }




}
