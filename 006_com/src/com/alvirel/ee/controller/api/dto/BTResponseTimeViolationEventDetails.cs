/*
 * Carries the details of a business-transaction response-time violation event: the observed
 * response time, warning and critical thresholds as text, the request URL, the session and the
 * user principal, plus name/value arrays for HTTP parameters, cookies, user data and errors, and
 * SQL statement details. The multi-argument constructor routes each input through the setters, so
 * map inputs go through NameValuePair.convertMap and the observed time goes through safeParseLong.
 * Getters return the stored arrays themselves.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.controller.api.dto
{


	internal class BTResponseTimeViolationEventDetails : EventDetails
	{

	  /// <summary>
	  /// Declared with new to hide an inherited member of the same name.
	  /// </summary>
	  private new const long serialVersionUID = 1L;

	  private long observedRT;


	  /// <summary>
	  /// The thresholds are kept as text and, unlike observedRT, are never parsed.
	  /// </summary>
	  private string warningThreshold;


	  private string criticalThreshold;


	  private string url;


	  private string sessionID;


	  private string userPrincipal;


	  private NameValuePair[] userData;


	  private NameValuePair[] httpParams;


	  private NameValuePair[] cookies;


	  private NameValuePair[] errorDetails;


	  private SQLStatementDetails[] sqlStatementDetails = new SQLStatementDetails[0];

	  public BTResponseTimeViolationEventDetails()
	  {
	  }

	  /// <summary>
	  /// Hands the raw pairs to the EventDetails constructor; none of this class's own fields are
	  /// filled here.
	  /// </summary>
	  public BTResponseTimeViolationEventDetails(NameValuePair[] eventDetails) : base(eventDetails)
	  {
	  }
	  
	  /// <summary>
	  /// Needs a non-null queries list, since queries.Count is read before the conversion; every
	  /// other argument is passed to its setter as is. Because observedRT is still 0 when
	  /// setObservedRT(string) runs, an empty or unparseable string leaves it at 0.
	  /// </summary>
	  public BTResponseTimeViolationEventDetails(string observedRT, string warningThreshold, string criticalThreshold, string url, string sessionID, string userPrincipal, ADMap<string, string> httpParams, ADMap<string, string> cookies, ADMap<string, string> userData, IList<SQLStatementDetails> queries, ADMap<string, string> errors)
	  {
		setObservedRT(observedRT);
		setWarningThreshold(warningThreshold);
		setCriticalThreshold(criticalThreshold);
		setUrl(url);
		setSessionID(sessionID);
		setUserPrincipal(userPrincipal);
		setHttpParams(httpParams);
		setCookies(cookies);
		setUserData(userData);
		setSqlStatementDetails(CollectionHelper.collectionToArray(queries, new SQLStatementDetails[queries.Count]));
		setErrorDetails(errors);
	  }

	  public virtual long getObservedRT()
	  {
		return this.observedRT;
	  }

	  public virtual void setObservedRT(long observedRT)
	  {
		this.observedRT = observedRT;
	  }

	  /// <summary>
	  /// Keeps the current value when the text cannot be parsed: "1500" sets 1500, while null, ""
	  /// or "12.5" leave the field unchanged.
	  /// </summary>
	  public virtual void setObservedRT(string observedRT)
	  {
		this.observedRT = safeParseLong(observedRT, this.observedRT);
	  }


	  public virtual string getWarningThreshold()
	  {
		return this.warningThreshold;
	  }

	  public virtual void setWarningThreshold(string warningThreshold)
	  {
		this.warningThreshold = warningThreshold;
	  }


	  public virtual string getCriticalThreshold()
	  {
		return this.criticalThreshold;
	  }

	  public virtual void setCriticalThreshold(string criticalThreshold)
	  {
		this.criticalThreshold = criticalThreshold;
	  }


	  public virtual string getUrl()
	  {
		return this.url;
	  }

	  public virtual void setUrl(string url)
	  {
		this.url = url;
	  }


	  public virtual NameValuePair[] getUserData()
	  {
		return this.userData;
	  }

	  public virtual void setUserData(NameValuePair[] userData)
	  {
		this.userData = userData;
	  }

	  public virtual void setUserData(ADMap<string, string> userData)
	  {
		this.userData = NameValuePair.convertMap(userData);
	  }

	  public virtual SQLStatementDetails[] getSqlStatementDetails()
	  {
		return sqlStatementDetails;
	  }

	  /// <summary>
	  /// Ignores null, so the field keeps its previous array; since the field starts as an empty
	  /// array, getSqlStatementDetails never returns null.
	  /// </summary>
	  public virtual void setSqlStatementDetails(SQLStatementDetails[] sqlStatementDetails)
	  {
		if (sqlStatementDetails != null)
		{
		  this.sqlStatementDetails = sqlStatementDetails;
		}
	  }

	  public virtual string getSessionID()
	  {
		return this.sessionID;
	  }

	  public virtual void setSessionID(string sessionID)
	  {
		this.sessionID = sessionID;
	  }


	  public virtual string getUserPrincipal()
	  {
		return this.userPrincipal;
	  }

	  public virtual void setUserPrincipal(string userPrincipal)
	  {
		this.userPrincipal = userPrincipal;
	  }


	  public virtual NameValuePair[] getHttpParams()
	  {
		return this.httpParams;
	  }

	  public virtual void setHttpParams(NameValuePair[] httpParams)
	  {
		this.httpParams = httpParams;
	  }

	  public virtual void setHttpParams(ADMap<string, string> httpParams)
	  {
		this.httpParams = NameValuePair.convertMap(httpParams);
	  }


	  public virtual NameValuePair[] getCookies()
	  {
		return this.cookies;
	  }

	  public virtual void setCookies(NameValuePair[] cookies)
	  {
		this.cookies = cookies;
	  }

	  public virtual void setCookies(ADMap<string, string> cookies)
	  {
		this.cookies = NameValuePair.convertMap(cookies);
	  }


	  public virtual NameValuePair[] getErrorDetails()
	  {
		return errorDetails;
	  }

	  public virtual void setErrorDetails(NameValuePair[] errors)
	  {
		this.errorDetails = errors;
	  }

	  public virtual void setErrorDetails(ADMap<string, string> errors)
	  {
		this.errorDetails = NameValuePair.convertMap(errors);
	  }

	  /// <summary>
	  /// Returns defaultLong for null or empty text and for any exception from Convert.ToInt64,
	  /// such as a format error or a value outside the long range.
	  /// </summary>
	  private long safeParseLong(string str, long defaultLong)
	  {
		if (str == null || str.Length == 0)
		{
		  return defaultLong;
		}
		
		try
		{
		  return Convert.ToInt64(str);
		}
		catch (Exception)
		{
		  //failed to convert to number; just ignore
		  return defaultLong;
		}
	  }
	}

}
