/*
 * Pairs a transformation id with the rules that matched it. The constructor copies the list into
 * an array, so later changes to the caller's list are not seen, and the getter returns that same
 * array on every call.
 */
using AlviRel.Log;
using AlviRel.Common;
using AlviRel.Common.Translation;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.util.spi;
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.services.bciengine
{
	public class TransformationInfo
	{

		private readonly int _transformationId;
		private readonly TransformationRule[] _matchingTransformationRules;

		public TransformationInfo(int transformationId,List<TransformationRule> matchingTransformationRules)
		{
			_transformationId = transformationId;
			_matchingTransformationRules = matchingTransformationRules.ToArray();
		}

		public int getTransformationId()
		{
			return _transformationId;
		}

		public TransformationRule[] getMatchingTransformationRules()
		{
			return _matchingTransformationRules;
		}
	}
}
