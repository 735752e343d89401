/*
 * Holds one request cookie, either as a plain name, value and path, or as a wrapped cookie object.
 * For a wrapped object, the path, value and secure flag are read through RequestReflector on first
 * access and then cached in the fields. Setters overwrite the fields directly, and
 * ResponseReflector copies the values onto a response cookie.
 */
using com.alvirel.ee.agent.util.reflect;
using System;
using System.Text;
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request {
public class RequestCookie {

	private string path;
	private string name;
	private string value;
	private Boolean? secure = null;
	/// <summary>
	/// -1 means no max age was set, and ResponseReflector then leaves Expires alone.
	/// </summary>
	private int maxAge = -1;
	private Object cookieObject = null;

	internal static ILogger logger = new LazyLogger("com.alvirel.servlet.Cookie");

	public RequestCookie(string name, string value)
	{
		this.name = name;
		this.value = value;
	}

	public RequestCookie(string name, string value, string path)
	{
		this.name = name;
		this.value = value;
		this.path = path;
	}

	/// <summary>
	/// Value, path and secure stay unset here, so the getters fetch them from this object on
	/// demand.
	/// </summary>
	public RequestCookie(string name, Object cookie)
	{
		this.name = name;
		this.cookieObject = cookie;
	}

	public virtual String getPath()
	{
		// The lookup runs only while path is null. Storing the result, or an empty string after a
		// ReflectionException, makes later calls return the field without trying again. Exceptions
		// whose isCached() is true are not logged.
		if (path == null && cookieObject != null) {
			try {
				path = RequestReflector.getInstance().getCookiePath(cookieObject);
			} catch (ReflectionException e) {
				if (!e.isCached()) {
					logger.Error(e, "Error getting cookie path");
				}
				path = "";
			}
		}
		return path;
	}
			
	public virtual void setPath(string path)
	{
		this.path = path;
	}

	public virtual String getName()
	{
		return name;
	}
			
	public virtual void setName(string name)
	{
		this.name = name;
	}

	public virtual String getValue()
	{
		if (value == null && cookieObject != null) {
			try {
				value = RequestReflector.getInstance().getCookieValue(cookieObject);
			} catch (ReflectionException e) {
				if (!e.isCached()) {
					logger.Error(e, "Error getting cookie value");
				}
				value = "";
			}
		}
		return value;
	}

	public virtual void setValue(string value)
	{
		this.value = value;
	}

	public virtual int getMaxAge()
	{
		return maxAge;
	}

	/**
	* @return True if this cookie is marked as secure
	*/
	public virtual Boolean? getSecure()
	{
		// This follows the same lazy pattern as getPath, but a failed lookup caches false. With no
		// wrapped object and no setSecure call, the result is null.
		if (secure == null && cookieObject != null) {
			try
			{
				secure = RequestReflector.getCookieSecure(cookieObject);
			}
			catch (ReflectionException e) {
				if (!e.isCached()) {
					logger.Error(e, "Error in cookie.getSecure()");
				}
				secure = false;
			}
		}
		return secure;
	}
		
	public virtual void setSecure(bool secure)
	{
		this.secure = secure;
	}		
	
	public virtual void setMaxAge(int maxAge)
	{
		this.maxAge = maxAge;
	}

	/// <summary>
	/// Reads the fields directly, so a wrapped cookie's value and path appear only after their
	/// getters have run.
	/// </summary>
	public override String ToString()
	{
		StringBuilder buf = new StringBuilder();
		buf.Append("\nCookie --- Name->").Append(name).Append("  Value ->").Append(value).Append(
				"  Path->").Append(path);
		return buf.ToString();
	}

   }
}
