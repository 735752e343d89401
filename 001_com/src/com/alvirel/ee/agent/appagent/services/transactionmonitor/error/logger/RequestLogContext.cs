/*
 * Holds two per-request logging flags, captured and error marker, both false at creation. reset
 * sets both back to false, so one instance can start over.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger
{

	public class RequestLogContext
	{

		private bool captured;
		private bool errorMarker;

		public RequestLogContext()
		{
			this.captured = false;
            errorMarker = false;
		}

		public virtual void reset()
		{
			this.captured = false;
		    errorMarker = false;
        }

		public virtual bool isCaptured()
		{
			return captured;
		}

		public virtual void setCaptured(bool captured)
		{
			this.captured = captured;
		}

		public virtual bool isErrorMarker()
		{
			return errorMarker;
		}

		public virtual void setErrorMarker(bool errorMarker)
		{
			this.errorMarker = errorMarker;
		}
	}

}
