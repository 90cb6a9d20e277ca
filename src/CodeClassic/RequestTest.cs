/*
 * Test request named "Test". A static toggle makes successive instances alternate between a GET
 * with an empty payload and a POST with a fixed JSON body.
 */
using UnityEngine;

public class RequestTest : NetRequestBase 
{
	static bool bUseGet = false;

	public RequestTest (RequestManager _controller) : base(_controller)
	{
		if(bUseGet)
		{
			StartRequest(MethodEnum.get, emptyPayload);
		}
		else
		{
			StartRequest(MethodEnum.post, "{\"x\":1,\"y\":\"a\"}");	
		}
		
		bUseGet = !bUseGet;
	}
	
	protected override string sRequestName
	{
		get{ return "Test";}
	}
}
