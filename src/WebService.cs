/*
 * Runs web requests as coroutines with at most three in flight across all instances, tracked by a
 * static counter. Each request waits for a free slot, then tries up to three times, waiting three
 * seconds after each error. On success the parser gets the response and the form; after three
 * failures it gets null for the response, so parsers must handle both.
 */
using System;
using System.Collections;

using UnityEngine;

public sealed class WebService : Service<WebService>
{
	#region Const
	public const int WebFetchTries = 3;
	public const int WebFetchTime = 3;
	public const int WebConcurrentRequests = 3;
	#endregion
	
	public bool IsVerbosing = false;
	
	private static int requestCount = 0;
	
	#region Public Interface
	public void Post(string url, Action<WWW, WWWForm> parser = null, WWWForm form = null)
	{
		StartCoroutine(pullASync(url, parser, form));
	}
	#endregion
	
	
	#region Private
	private IEnumerator pullASync(string url, Action<WWW, WWWForm> parser, WWWForm form = null)
	{
		//	Wait for request queue..
		while (requestCount >= WebConcurrentRequests)
		{
			yield return null;
		}
		
		//	Increase request count...
		requestCount++;
		yield return new WaitForEndOfFrame();
		
		int webFetchAttempts = 0;
		while (webFetchAttempts < WebFetchTries)
		{
			if (IsVerbosing) Debug.Log("Requesting URL: " + url);
			DateTime start = DateTime.Now;
			
			WWW www = UnityHelper.OpenURL(url, form);
			yield return www;
			// A null WWW leaves the loop early without the failure callback, since the attempt
			// count stays below the limit.
			if (www == null) break;
			
			if (IsVerbosing) Debug.Log("WWW Returned in " + DateTime.Now.Subtract(start).TotalMilliseconds);
			if (www.error != null)
			{
				if (IsVerbosing) Debug.Log("WWW Returned error: " + www.error);
				www.Dispose();
				yield return new WaitForSeconds(WebFetchTime);
			}
			else
			{
				start = DateTime.Now;
				if (parser != null)
				{
					// Parser exceptions are logged so that the coroutine continues and the counter
					// below is still decremented.
					try
					{
						parser(www, form);
					}
					catch (Exception e)
					{
						Debug.LogException(e);
					}
				}
				if (IsVerbosing) Debug.Log("Parsed in " + DateTime.Now.Subtract(start).TotalMilliseconds);
				www.Dispose();
				break;
			}
			
			webFetchAttempts += 1;
		}
		
		// Reached only when every attempt returned an error.
		if (webFetchAttempts == WebFetchTries)
		{
			if (IsVerbosing) Debug.Log("WWW Failed.");
			if (parser != null)
			{
				parser(null, form);
			}
		}
		
		//	Decrease request count...
		requestCount--;
	}
	#endregion
}
