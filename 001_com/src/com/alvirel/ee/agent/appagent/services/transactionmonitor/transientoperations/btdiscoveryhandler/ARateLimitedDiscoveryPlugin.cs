/*
 * Serves as the base for discovery plugins that queue reported objects but cap how many they
 * accept per interval. enQueue counts every offer and drops the object once the count passes
 * samplesPerInterval. The count resets after triggerSecondCounter has been called
 * intervalInSeconds times, or on reset or stop. start records the session ID, and stop clears the
 * queue, the counter and the session ID. Subclasses supply getData and reportEvent and take queued
 * items with deQueue.
 */
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.events;
using com.alvirel.ee.controller.api.dto.transientoperations;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations.btdiscoveryhandler {
using IBTDiscoveryPlugin = com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations.api.IBTDiscoveryPlugin;

public abstract class ARateLimitedDiscoveryPlugin<T> : IBTDiscoveryPlugin
{
protected internal ADConcurrentLinkedQueue<T> queue;
private readonly SecondCounter counter;

private class SecondCounter
{
	internal readonly AgentAtomicIntegerImpl count = new AgentAtomicIntegerImpl(0);
	private readonly int resetIntervalInSeconds;
	private readonly int samplesPerInterval;

	public SecondCounter(int resetIntervalInSeconds, int samplesPerInterval)
	{
		this.resetIntervalInSeconds = resetIntervalInSeconds;
		this.samplesPerInterval = samplesPerInterval;
	}

	internal virtual bool incrementAndCheckOverLimit()
	{
		// The count rises even for dropped offers. With samplesPerInterval 3, offers 1 to 3 reach
		// counts 1 to 3 and are queued, while offer 4 reaches 4, which is over 3, so it is
		// dropped.
		return count.incrementAndGet() > samplesPerInterval;
	}

	internal virtual bool isLimitExceeded()
	{
		// Uses greater-or-equal, so with samplesPerInterval 3 this turns true as soon as the third
		// object is accepted, before any offer is dropped.
		return count.get() >= samplesPerInterval;
	}

	internal int secondCounter;

	internal virtual void incrementSecondCounter()
	{
		secondCounter++;
		if (secondCounter >= resetIntervalInSeconds)
		{
			reset();
		}
	}

	internal virtual void reset()
	{
		secondCounter = 0;
		count.set(0);
	}
}

public ARateLimitedDiscoveryPlugin(int intervalInSeconds, int samplesPerInterval)
{
	queue = new ADConcurrentLinkedQueue<T>();
	counter = new SecondCounter(intervalInSeconds, samplesPerInterval);
}

public virtual void triggerSecondCounter()
{
	counter.incrementSecondCounter();
}

public abstract TransientEventData getData(TransientBTDiscoveryConfig config);
public abstract void reportEvent(params object[] eventObject);

protected internal virtual void enQueue(object obj)
{
	if (!counter.incrementAndCheckOverLimit())
	{
		queue.offer((T)obj);
	}
}

protected internal virtual T deQueue()
{
	return queue.poll();
}

public virtual void reset()
{
	queue = new ADConcurrentLinkedQueue<T>();
	counter.reset();
}

public virtual bool isLimitExceeded()
{
	return counter.isLimitExceeded();
}

public virtual void stop()
{
	queue = new ADConcurrentLinkedQueue<T>();
	counter.reset();
	sessionId = null;
}

private volatile string sessionId;

public virtual void start(string sessionId)
{
	this.sessionId = sessionId;
}

protected internal virtual string getSessionId()
{
	return sessionId;
}
}
}
