using System;
using System.Collections.Generic;

using Analytics;
using UnityEngine;
using ReignsPluginOpenudid;
using com.ootii.Helpers;

public class TransportFlurry : TransportBase
{
	//this keeps track of potential overrides for transporting event params to log
	static Dictionary<string, ParamFormat> PARAM_OVERRIDES = new Dictionary<string, ParamFormat> ();
    
	static int[] LOG_SCALE = new int[] {1, 10, 100, 1000, 10000, 100000};
    
	enum ParamFormat
	{
		NORMAL      = 0,
		LOGSCALE    = 1,
		MODULO_1    = 2,
		MODULO_2    = 3,
		MODULO_5    = 4,
		MODULO_10   = 5,
		MODULO_100  = 6,
		MODULO_1000 = 7,
		MODULO_10000= 8,
		COUNT       = 9,
	};

	static ParamFormat GetFormat(Value oValue, string sParamName)
	{
		ParamFormat eFormat = ParamFormat.LOGSCALE;
		bool bRetVal = PARAM_OVERRIDES.TryGetValue(sParamName, out eFormat);
	
		if(!bRetVal)
		{
			eFormat = ParamFormat.LOGSCALE;
		}
		return eFormat; 
	}
    
	private static string FormatParam(Value value, string sParamName)
	{
		ParamFormat eFormat = GetFormat(value, sParamName);

		switch(eFormat)
		{
			case ParamFormat.NORMAL:
				return FormatParamNormal(value.Object);
				
			case ParamFormat.MODULO_1:
				return FormatParamMod(value.Object, 1f);
                
			case ParamFormat.MODULO_2:
				return FormatParamMod(value.Object, 2f);
                
			case ParamFormat.MODULO_5:
				return FormatParamMod(value.Object, 5f);
                
			case ParamFormat.MODULO_10:
				return FormatParamMod(value.Object, 10f);
                
			case ParamFormat.MODULO_100:
				return FormatParamMod(value.Object, 100f);
                
			case ParamFormat.MODULO_1000:
				return FormatParamMod(value.Object, 1000f);
                
			case ParamFormat.MODULO_10000:
				return FormatParamMod(value.Object, 10000f);

			default:
				return FormatParamLogScale(value.Object);
		}
	}

	private static int LogScaleInt(int iValue)
	{
		for(int i = 1; i < LOG_SCALE.Length; i++)
		{
			if(iValue <= LOG_SCALE[i])
			{
				return iValue - (iValue % LOG_SCALE[i - 1]);
			}
		}

		return iValue - (iValue % LOG_SCALE[LOG_SCALE.Length - 1]);
	}

	private static string FormatParamLogScale(object value)
	{
		if (value == null)
		{
			return null;
		}
		
		if (value.GetType() == typeof(int))
		{
			int iTemp = (int) value;
			return LogScaleInt(iTemp).ToString();
		}
		else if (value.GetType() == typeof(float))
		{
			float fTemp = (float) value;
			if(Mathf.Abs(fTemp) < 2.0f)
			{
				return fTemp.ToString("F2");
			}
			else
			{
				int iTemp = (int) fTemp;
				return LogScaleInt(iTemp).ToString();
			}
		}
		else if (value.GetType() == typeof(double))
		{
			double fTemp = (double) value;
			if(Mathf.Abs((float)fTemp) < 2.0f)
			{
				return fTemp.ToString("F2");
			}
			else
			{
				int iTemp = (int) fTemp;
				return LogScaleInt(iTemp).ToString();
			}
		}
		
		return value.ToString();
	}
	
	private static string FormatParamNormal(object value)
	{
		if (value == null)
		{
			return null;
		}
		
		return value.ToString();
	}
	
	private static string FormatParamMod(object value, float mod)
	{
		if (value == null)
		{
			return null;
		}
		
		if(mod <= 0.0f)
		{
			return value.ToString();
		}
		
		if (value.GetType() == typeof(int))
		{
			int iTemp = (int) value;
			int iMod = (int) mod;
			return (iTemp - iTemp % iMod).ToString();
		}
		else if (value.GetType() == typeof(float))
		{
			float fTemp = (float) value;
			return (fTemp - fTemp % mod).ToString();
		}
		else if (value.GetType() == typeof(double))
		{
			double fTemp = (double) value;
			return (fTemp - fTemp % mod).ToString();
		}
		
		return value.ToString();   
	}
    
    public override void ProcessEvents()
    {
        AnalyticsManager.DebugLog(string.Format("TransportFlurry::ProcessEvents count={0}", m_eventList.Count));
        for (int i = 0; i < m_eventList.Count; ++i)
        {
            AnalyticsEvent evt = m_eventList[i];
            AnalyticsEventDeclaration decl = evt.Declaration;


            if (decl.m_paramNameList.Count <= 0)
            {
                // track event without param
                Analytics.Flurry.Instance.LogEvent(decl.m_name);
            }
            else
            {
                if (decl.m_paramNameList.Count != evt.m_params.Count)
                {
                    AnalyticsManager.DebugLog("Invalid Parameters for Event: " + evt.ToString());
                }
				Dictionary<string, string> parameters = new Dictionary<string, string> ();
				parameters.Clear ();
                for (int k = 0; k < decl.m_paramNameList.Count && k < evt.m_params.Count; ++k)
                {
					parameters.Add (decl.m_paramNameList [k], FormatParam (evt.m_params [k], decl.m_paramNameList [k]));
                }

				Analytics.Flurry.Instance.LogEvent(decl.m_name, parameters);
            }
        }
        base.ProcessEvents();
    }

    public void Init(string keyIos, string keyAndroid)
    {
        Init(AnalyticsEvent.UseTransportFlurry);

		if(PARAM_OVERRIDES.Count <= 0)
		{
			PARAM_OVERRIDES.Add(ParamName.TIME_STAMP, ParamFormat.NORMAL);
		}
        
        IAnalytics flurry = Analytics.Flurry.Instance;
#if (DEBUG || TEST)
        flurry.SetLogLevel(LogLevel.Debug);
#endif //debug

        //initialize session with the proper Key for Android or iOS
        flurry.StartSession(keyIos, keyAndroid);

        //it is a good idea to set the userID to the
        //proper DeviceIdentifier to count unique users
        flurry.LogUserID(SystemInfo.deviceUniqueIdentifier);
    }
}
