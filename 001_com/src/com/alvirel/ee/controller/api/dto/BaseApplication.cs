/*
 * Defines an internal contract for application objects built from accessor pairs for description,
 * template, active and running state. The running-since time is declared with a setter only, so
 * this contract offers no way to read it back. The System import supplies DateTime for that
 * setter.
 */
using System;

namespace com.alvirel.ee.controller.api.dto
{
    internal interface BaseApplication
    {
        string getDescription();

        void setDescription(string description);

        bool isTemplate();

        void setTemplate(bool template);

        bool isActive();

        void setActive(bool active);

        void setRunning(bool running);

        bool isRunning();

        void setRunningSince(DateTime runningSince);
    }
}
