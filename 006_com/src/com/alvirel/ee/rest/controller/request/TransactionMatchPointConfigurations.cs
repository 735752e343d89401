/*
 * Declares an empty public class with no members.
 */
using System.IO.Compression;



namespace com.alvirel.ee.rest.controller.request
{
    public class TransactionMatchPointConfigurations
	{
        

        
	}

}
