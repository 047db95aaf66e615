namespace Selriro.Common.Archiver
{
    /// <summary>
    /// Gives the pack and extract object of a method.
    /// </summary>
    public static class ZCompress
    {
        // Null for a method that cannot pack
        public static IPackObject CreatePackObject(ZPackConst id)
        {
            if (ZArchiveBase.IsZLib(id))
                return new ZLibPartPackObject(id);

            switch (id)
            {
                case ZPackConst.None:
                    return new ZEmptyPackObject();
                case ZPackConst.NetGZip:
                    return new GZipNetPackObject();
                case ZPackConst.NetDeflate:
                    return new ZNetPackObject();
            }
            return null;
        }

        // Packages of any other type are taken as not packed
        public static IExtractObject CreateExtractObject(ZPackConst id)
        {
            if (ZArchiveBase.IsZLib(id))
                return new ZLibPartExtractObject();

            switch (id)
            {
                case ZPackConst.NetGZip:
                    return new GZipNetExtractObject();
                case ZPackConst.NetDeflate:
                    return new ZNetExtractObject();
            }
            return new ZEmptyExtractObject();
        }
    }
}
