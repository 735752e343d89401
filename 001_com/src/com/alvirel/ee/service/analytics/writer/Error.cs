/*
 * Declares an internal SystemException subclass with no message or data.
 */
using System;

namespace com.alvirel.ee.service.analytics.writer
{

    internal class Error : SystemException
    {
        public Error()
        {
        }
    }

}
