/*
 * Declares which Azure Blob storage client, container and directory methods are matched, each
 * paired with one of three transformations. Ten method matches are built once and added to three
 * exact-name class matches for .NET 2.0 or later. Further entries for the container and client
 * classes are then added separately, including the only ones that use the other two
 * transformations.
 */
using AlviRel.Agent.Conf;

namespace AlviRel.Coordinator.Instrumentors
{
    internal sealed class AzureBlobExitInstrumentor : AInstrumentor
    {
        #region Constructors

        public AzureBlobExitInstrumentor()
        {
            _instrumentation = new Instrumentation(false);

            MethodTransformation transformation = null;
            MethodTransformation sqlTransformation = null;
            MethodTransformation ignoreDependencies = null;

            // All three transformations pass 0 as the second argument, where the ASP.NET
            // instrumentors pass -1.
            transformation = new MethodTransformation("CX_COMPLETENOW_METHOD", 0);
            sqlTransformation = new MethodTransformation("CX_JAVAMEMBERLOG_METHOD", 0);
            ignoreDependencies = new MethodTransformation("CX_DOACTION_METHOD", 0);

            // These MethodMatch objects are the same instances in all three class matches below,
            // not copies per class.
            MethodMatch[] commonMatches = new MethodMatch[] {
                new MethodMatch("GetRootContainerReference", transformation),
                new MethodMatch("GetContainerReference", transformation),
                new MethodMatch("ListContainersSegmentedAsync", transformation),
                new MethodMatch("BeginListContainersSegmented", transformation),
                new MethodMatch("ListContainersSegmented", transformation),
                new MethodMatch("ListContainers", transformation),
                new MethodMatch("BeginListContainers", transformation),
                new MethodMatch("EndListContainers", transformation),
                new MethodMatch("ListBlobsSegmentedAsync", transformation),
                new MethodMatch("BeginListBlobsSegmented", transformation)
            };

            ClassMatch clientMatch = new ClassMatch("Microsoft.WindowsAzure.Storage.Blob.CloudBlobClient", ClassMatchType.Exact, DotNetVersion.Dot_Net_2_0_or_later);
            // The client gets only the ten shared names here; its ListBlobs and ListBlobsSegmented
            // matches come from a later, separate entry.
            clientMatch.method_matches.AddRange(commonMatches);
            _instrumentation.class_matches.Add(clientMatch);

            ClassMatch containerMatch = new ClassMatch("Microsoft.WindowsAzure.Storage.Blob.CloudBlobContainer", ClassMatchType.Exact, DotNetVersion.Dot_Net_2_0_or_later);
            containerMatch.method_matches.AddRange(commonMatches);
            // The container adds ListBlobs and CreateAsync, giving twelve method matches in this
            // entry.
            containerMatch.method_matches.Add(new MethodMatch("ListBlobs", transformation));
            containerMatch.method_matches.Add(new MethodMatch("CreateAsync", transformation));
            _instrumentation.class_matches.Add(containerMatch);

            ClassMatch directoryMatch = new ClassMatch("Microsoft.WindowsAzure.Storage.Blob.CloudBlobDirectory", ClassMatchType.Exact, DotNetVersion.Dot_Net_2_0_or_later);
            directoryMatch.method_matches.AddRange(commonMatches);
            // The directory adds three names for thirteen matches in total; ListBlobsSegmented is
            // not among the shared ten.
            directoryMatch.method_matches.Add(new MethodMatch("ListBlobsSegmented", transformation));
            directoryMatch.method_matches.Add(new MethodMatch("BeginListBlobs", transformation));
            directoryMatch.method_matches.Add(new MethodMatch("EndListBlobs", transformation));
            _instrumentation.class_matches.Add(directoryMatch);

            // EndListBlobsSegmented is registered through the helper rather than added to
            // containerMatch, and no match type or version is passed here.
            _instrumentation.AddClassToInstrument(
                "Microsoft.WindowsAzure.Storage.Blob.CloudBlobContainer"
                , new MethodMatch("EndListBlobsSegmented", transformation));

            // The collection initializer calls Add on the list the new ClassMatch already holds
            // rather than assigning a new list, so DoAction is appended there with the
            // ignoreDependencies transformation.
            _instrumentation.class_matches.Add(new ClassMatch("Microsoft.WindowsAzure.Storage.Blob.CloudBlobContainer", ClassMatchType.Exact, DotNetVersion.Dot_Net_2_0_or_later)
            {
                method_matches = {
                    new MethodMatch("DoAction", ignoreDependencies)
                }
            });

            // This second client entry pairs ListBlobs with sqlTransformation, while
            // ListBlobsSegmented keeps the shared transformation.
            _instrumentation.class_matches.Add(new ClassMatch("Microsoft.WindowsAzure.Storage.Blob.CloudBlobClient", ClassMatchType.Exact, DotNetVersion.Dot_Net_2_0_or_later)
            {
                method_matches = {
                    new MethodMatch("ListBlobs", sqlTransformation),
                    new MethodMatch("ListBlobsSegmented", transformation)
                }
            });
        }

        #endregion Constructors
    }
}
