/*
 * Lists three value kinds: boolean, numeric and string, numbered zero to two.
 */
namespace com.alvirel.ee.service.analytics.common
{
    public enum ConversionType
    {
        TYPE_BOOLEAN = 0,
        TYPE_NUM = 1,
        TYPE_STRING = 2,
    }
}
