/*
 * Parses a message like path?key=value&key2=value2 into path and a table of URL-unescaped values.
 */
using UnityEngine;
using System.Collections;
using System;

public class WebMediatorMessage
{
	public string path;
	public Hashtable args;
	
	public WebMediatorMessage (string rawMessage)
	{
		string[] mediatorMessage = rawMessage.Split ('?') ;
		
		path = mediatorMessage[0];
		
		// Hashtableの初期化
		args = new Hashtable ();
		if(mediatorMessage.Length > 1)
		{
			//後ろ部分の文字列は&で区切られているので、それごとに処理を回す
			foreach( string eachItem in mediatorMessage[1].Split('&'))
			{
				// =で区切られているので、=をもとにしてKeyとValueをあらわす配列に格納
				string[] eachKeyValue = eachItem.Split('=');
				// Pairs without = are skipped, a repeated key keeps its last value, and for a=b=c
				// only b is stored.
				if(eachKeyValue.Length > 1)
				{
					//もし、=で、文字列を区切って、その後ろにKeyしか無い場合はとりいそぎ飛ばす
					args[eachKeyValue[0]] = WWW.UnEscapeURL(eachKeyValue[1]);
				}
			}
		}
	}
}
