using UnityEngine;
using System;
using System.Collections;

public class ServiceLoggly : Service<ServiceLoggly>
{
    /// <summary>
    /// Your Loggy's Input Token
    /// </summary>
    public string Token = KEY.Loggly_Token;

    /// <summary>
    /// Loggly's input address, {0} being the Token
    /// </summary>
    public string Url = "https://logs-01.loggly.com/inputs/{0}/tag/Unity3D/";

    /// <summary>
    /// Whether or not the debugging system should self-register
    /// </summary>
    /// <remarks>
    /// Set this to true to automatically report all debug log messages
    ///  and choose manual reporting otherwise.
    /// </remarks>
    public bool IsAutoRegistering = true;

    void Awake()
    {
        if ( IsAutoRegistering )
        {
            // IsAutoRegistering must be set before Awake runs. When it is false, only ReportLog
            // and ReportException send anything.
            Application.RegisterLogCallback( HandleLog );
        }

        // Unhandled exceptions are reported whether or not auto-registration is on.
        AppDomain.CurrentDomain.UnhandledException += currentDomain_UnhandledException;
    }

    /// <summary>
    /// Report a certain message to Loggly
    /// </summary>
    /// <param name="message">The message content</param>
    /// <param name="type">The type of issue</param>
    public void ReportLog(string message, LogType type = LogType.Log)
    {
        HandleLog(message, null, type);
    }

    /// <summary>
    /// Report an exception to Loggly
    /// </summary>
    /// <param name="exception">The exception</param>
    public void ReportException(Exception exception)
    {
        if ( exception == null ) { return; }
        HandleLog( exception.Message, exception.StackTrace, LogType.Exception );
    }
    
    // DEBUG HANDLER
    public void HandleLog( string logString, string stackTrace, LogType type )
    {
        // We don't want warnings to b sent to Loggly because they're only for the developer's good
        if ( type == LogType.Log || type == LogType.Warning )
        { 
            return; 
        }
        
        logString = "[" + KEY.appName + "] " + logString;

        WWWForm form = new WWWForm();

        form.AddField("UID", SystemInfo.deviceUniqueIdentifier);
        form.AddField("Level", type.ToString());

        form.AddField("Message", logString ?? string.Empty);
        form.AddField("Trace", stackTrace ?? string.Empty);

        if ( type == LogType.Error || type == LogType.Exception || type == LogType.Assert )
        {
            form.AddField("Device-Model", SystemInfo.deviceModel);
            form.AddField("Device-Name", SystemInfo.deviceName);
            form.AddField("System-OS", SystemInfo.operatingSystem);
            form.AddField("System-Memory", SystemInfo.systemMemorySize);
            form.AddField("GPU-Name", SystemInfo.graphicsDeviceName);
            form.AddField("GPU-Memory", SystemInfo.graphicsMemorySize);
        }

        // Each message becomes its own request, and the response is never checked.
        StartCoroutine(send(form));
    }
   
    // LOGGLY EVENTS
    void currentDomain_UnhandledException( object sender, UnhandledExceptionEventArgs e )
    {
        // An exception object that is not an Exception becomes null and is dropped by
        // ReportException.
        ReportException( e.ExceptionObject as Exception );
    }
    
    IEnumerator send( WWWForm form ) 
    {
        // The {0} in Url is replaced by Token.
        var sendLog = new WWW(
            string.Format( this.Url, this.Token ), 
            form
        );

        yield return sendLog;
    }
}
