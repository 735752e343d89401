/*
 * Declares a tracker whose only member is a public parameterless constructor, so an instance holds
 * no state.
 */
using com.alvirel.ee.agent.appagent.services.snapshot.hspot;
using com.alvirel.ee.controller;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.util.org.apache.log4j;

namespace com.alvirel.ee.agent.appagent.services.snapshot.hspot
{
    public class LearningTracker{
 
        public LearningTracker() { }
    }
}
