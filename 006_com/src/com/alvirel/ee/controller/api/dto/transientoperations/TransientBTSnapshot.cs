/*
 * Stores what the agent reports for one transient BT snapshot: the BT name and id, the node id,
 * request details such as the URL, host and servlet path, and cookies, HTTP parameters and headers
 * held as untyped objects. It also holds XML and JSON payloads, operation and session ids, and a
 * timestamp. It is a plain mutable holder with a getter and setter per field and no validation.
 * Because cookies, parameters and headers are typed as object, any shape is accepted, and readers
 * must know the runtime type to use them.
 */
using System;

namespace com.alvirel.ee.controller.api.dto.transientoperations
{

	using Serializable = AlviRel.Utils.Wrappers.Serializable;


	/// <summary>
	/// A DTO that captures all the information coming back from the app agent for
	/// a single transient BT snapshot.
	/// </summary>
	public class TransientBTSnapshot : ITransientOperationResult, RalbevelSerializable, Serializable
	{
		private const long serialVersionUID = 1L;

		private string btName;

		private long btID;

		private long nodeID;

		/// <summary>
		/// Typed as object, so callers must cast to whatever type the producer stored.
		/// </summary>
		private object cookies;

		private object httpParams;

		private object httpHeaders;

		private string url;

		private string host;

		private string servletPath;

		/// <summary>
		/// The XML and JSON payloads are independent fields; nothing here requires that only one of
		/// them be set.
		/// </summary>
		private string xmlPayload;

		private string jsonPayload;

		/// <summary>
		/// The operation and session ids are plain strings with no format check.
		/// </summary>
		private string opID;
		private string sessionID;

		/// <summary>
		/// Stored as given; this class fixes no unit or epoch for it.
		/// </summary>
		private long timestamp;

		public TransientBTSnapshot()
		{

		}

		public virtual string getBtName()
		{
			return btName;
		}

		public virtual void setBtName(string btName)
		{
			this.btName = btName;
		}


		public virtual long getBtID()
		{
			return btID;
		}

		public virtual void setBtID(long btID)
		{
			this.btID = btID;
		}

		public virtual long getNodeID()
		{
			return nodeID;
		}

		public virtual void setNodeID(long nodeID)
		{
			this.nodeID = nodeID;
		}

		public virtual object getCookies()
		{
			return cookies;
		}

		public virtual void setCookies(object cookies)
		{
			this.cookies = cookies;
		}

		public virtual object getHttpParams()
		{
			return httpParams;
		}

		public virtual void setHttpParams(object httpParams)
		{
			this.httpParams = httpParams;
		}

		public virtual object getHttpHeaders()
		{
			return httpHeaders;
		}

		public virtual void setHttpHeaders(object httpHeaders)
		{
			this.httpHeaders = httpHeaders;
		}

		public virtual string getUrl()
		{
			return url;
		}

		public virtual void setUrl(string url)
		{
			this.url = url;
		}

		public virtual string getHost()
		{
			return host;
		}

		public virtual void setHost(string host)
		{
			this.host = host;
		}

		public virtual string getServletPath()
		{
			return servletPath;
		}

		public virtual void setServletPath(string servletPath)
		{
			this.servletPath = servletPath;
		}

		public virtual string getXmlPayload()
		{
			return xmlPayload;
		}

		public virtual void setXmlPayload(string xmlPayload)
		{
			this.xmlPayload = xmlPayload;
		}

		public virtual string getJsonPayload()
		{
			return jsonPayload;
		}

		public virtual void setJsonPayload(string jsonPayload)
		{
			this.jsonPayload = jsonPayload;
		}

		public virtual string getOpID()
		{
			return opID;
		}

		public virtual void setOpID(string opID)
		{
			this.opID = opID;
		}

		public virtual long getTimestamp()
		{
			return timestamp;
		}

		public virtual void setTimestamp(long timestamp)
		{
			this.timestamp = timestamp;
		}

		public virtual string getSessionID()
		{
			return sessionID;
		}

		public virtual void setSessionID(string sessionID)
		{
			this.sessionID = sessionID;
		}


	}

}
