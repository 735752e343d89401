using AlviRel.Log;
using com.alvirel.ee.agent.util;

namespace com.alvirel.ee.agent.resolver
{

	/// <summary>
	///  The class is responsible for parsing AWS metadata, using following chain of rules.
	///  <ol>
	///         <li>
	///          First, using 'Dynamic Data' web service API's instance-identity document. For syntax, refer
	///          to http://docs.aws.amazon.com/AWSEC2/latest/UserGuide/ec2-instance-metadata.html#instancedata-data-retrieval
	///         <li>
	///          If stage 1 fails, then does it could retrieve information from file-system, again as user specified non arbitrary data
	///          Here it looks for files with name .alvirel and alvirel.txt
	///         </li>
	///           <li>
	///          If stage 2 fails, then does /latest/user-data service which contains user specified non arbitrary data </li>
	///         </li>
	///  </ol>
	/// </summary>
	public class AWSResolver : ACloudInstanceUserDataResolver
	{
		// all the stuff with calling a web service and such is quite generic
		// so, we use a helper class here and reuse the code with our cloud resolver
		private readonly CloudInstanceDataWebServiceResolverHelper helper;

		/// <summary>
		/// The helper must be created before cleanUpAfterRun is called, because that call forwards
		/// to it.
		/// </summary>
		public AWSResolver(ILogger logger) : base(logger)
		{
			helper = new CloudInstanceDataWebServiceResolverHelper(this, logger);
			cleanUpAfterRun();
		}

		public override string getName()
		{
			return "AWS Agent Resolver";
		}


		/// <summary>
		/// Trys to get metadata from web service, brands and reads metadata files, then if all else fails tries
		/// reading UserData Json file.
		/// </summary>
		public override void run()
		{
		    logger.Debug($"{getName()} is running");
			try
			{
				// all of this "3-step process" is in the helper and greater parent class;
				// 	all we need to do here is call the helper and let it do its thing.
				//  since we're AWS, we want version data in the File (stage 2) step,
				//  but NOT if we don't find anything (don't go to Stage 3; let the
				//  cloud APM resolver add its stuff).
				CloudInstanceDataWebServiceResolverHelper.WebServiceResponse webResponse = helper.connectToDataWebServiceAndParseResponse(true, false);
				// A null response means nothing was found, and no user data is parsed.
				if (webResponse != null)
				{
					parseUserDataResponse(webResponse.userData);
				}
			}
			catch (System.Exception e)
			{
				// Exceptions are logged and swallowed, so run never throws. The finally block
				// always logs completion.
				logger.Error(e, $"Exception during {getName()} resolution");
			}
			finally
			{
				logger.Debug($"{getName()} finished running");
			}
		}

		// thin shims to the helper object, which actually does the work
		public override void cancelResolution()
		{
			helper.cancelResolution();
		}

		public override void cleanUpAfterRun()
		{
			helper.cleanUpAfterRun();
		}

		// don't provide this; the controller host info we now use
		//	is the APM controller's create alarm (NOT the cloud user data!)
		public override ControllerInfo.ControllerInfoMemento getControllerInfoMemento()
		{
			return null;
		}

		// nothing to memento at present
		public override bool resolutionPartiallyCompleted()
		{
			return false;
		}
	}
}
