/*
 * Fetches a URL on a background thread and, when the response body is not empty, marks the fetch
 * as done and calls the optional Funktion callback. Work is meant to be called repeatedly. Each
 * time time.TimeOutSEC(sec_interval) is true, it restarts the timer and starts another fetch. If
 * einmalig is set, it stops starting fetches once one has succeeded.
 */
using System;
using System.Text;

using System.IO;
using System.Net;
using System.Threading;

namespace MyTools
{
	public class PerlScript
	{
			public delegate void NachAusfuehrung();
public NachAusfuehrung Funktion=null;
private string url;
	private bool ausgefuehrt;
	private UInt64 sec_interval;
	private TTime time;
	private bool einmalig;
	private bool active;

	public PerlScript(bool aktiv, string _url, bool sofortstarten, int _sec_interval, bool nur_einmalig)
	{
		active=aktiv;
		// Returning here leaves url, time and the other fields unset, which is why Start and Work
		// check active before touching them.
		if(!active) return;

		url=_url;
		ausgefuehrt=false;
		time=new TTime();
		time.Start();
		sec_interval=(UInt64)_sec_interval;
		einmalig=nur_einmalig;

		if(sofortstarten) this.Start();
	}

	public void Start()
	{
		if(!active) return;

		// Each call starts a new thread, so a fetch can begin while an earlier one is still
		// running.
		Thread t=new Thread(new ThreadStart(this.Run));
		t.Start();
	}

	public void Work()
	{
		if(!active) return;
		if(this.IsOK() && einmalig)return;
		if(time.TimeOutSEC(sec_interval))
		{
			// The timer restarts before the fetch is launched, so the next interval counts from
			// the launch and not from when the fetch completes.
			time.Start();
			Start();
		}
	}

	public bool IsOK()
	{
		return ausgefuehrt;
	}
	
	private void Run()
	{
		string dump = GetFile(url);
		// An empty body counts the same as a failed request, because GetFile returns "" on any
		// exception.
		if(dump!="")
		{
			ausgefuehrt=true;
			if(Funktion!=null) Funktion();
		}
	}

	public string GetFile(string urlFile)
	{
		string strResult = "";
		try
		{
			WebRequest webRequest= WebRequest.Create(urlFile);
			HttpWebResponse webResponse =(HttpWebResponse) webRequest.GetResponse();
			Stream streamResult = webResponse.GetResponseStream();
			System.Collections.ArrayList al = new System.Collections.ArrayList();
			byte[] bytesBuffer = new byte[1024];
			int iReadCount;
			// Chunks of up to 1024 bytes are copied byte by byte into the list and then into an
			// array of exactly the total length.
			while((iReadCount = streamResult.Read(bytesBuffer, 0, bytesBuffer.Length)) > 0)
			{
				for(int i=0;i<iReadCount;i++)
					al.Add(bytesBuffer[i]);
			}
			webResponse.Close();
			byte[] bytesResult = new byte[al.Count];
			for(int i=0;i<al.Count;i++)
				bytesResult[i] = (byte)al[i];
			// ASCII decoding turns each byte above 127 into '?'.
			strResult = Encoding.ASCII.GetString(bytesResult);
		}
		catch
		{
			strResult="";
		}
		return strResult;
	}
	}
}
