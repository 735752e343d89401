/*
 * Key made from the MD5 digest of an SQL string together with its length, so two keys match only
 * when both values match. The hash code is computed lazily and cached.
 */
using com.alvirel.ee.agent.util;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc.cache
{
	 public class SqlDigestHexKey
	{
		private static readonly FastStringEncoder fastStringEncoder = FastStringEncoder.getInstance();

	    private readonly string digest;
	    private readonly int sqlLength;
	    private int hashcode = -1;

	    public SqlDigestHexKey(string sql)
	    {
	        // A null SQL string is rejected with ArgumentException before any digest is computed.
	        if (sql == null){
	            throw new System.ArgumentException("Digest string cannot be null.");
	        }
	        string digest = fastStringEncoder.calculateMd5(sql);
	        // 32 characters is the length of an MD5 digest in hex; any other length is treated as
	        // an encoder failure.
	        if (digest.Length != 32){
	            throw new System.InvalidOperationException("MD5 Digest produced should be 32 characters.");
	        }
	        this.digest = digest;
	        sqlLength = sql.Length;
	    }

	    public virtual string getDigest() {
	        return digest;
	    }

	    public virtual int getSqlLength() {
	        return sqlLength;
	    }

	    public override bool Equals(object o) {
	        if (this == o) return true;
	        if (o == null || GetType() != o.GetType()) return false;

	        SqlDigestHexKey that = (SqlDigestHexKey) o;

	        if (sqlLength != that.sqlLength) return false;
	        return digest.Equals(that.digest);
	    }

	    public override int GetHashCode() {
	        // -1 marks "not yet computed". For example, a digest hash of 100 and a length of 20
	        // give 31 * 100 + 20 = 3120.
	        if (hashcode != -1){
	            return hashcode;
	        } 
	        int result = digest.GetHashCode();
	        hashcode = 31 * result + sqlLength;
	        return hashcode;
	    }
	}
}
