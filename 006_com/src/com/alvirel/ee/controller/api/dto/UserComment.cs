/*
 * Represents a comment with an author name, the author's identity type, a creation time, the text
 * and a tag flag. Two factories build marker comments whose text is a fixed constant and stamp
 * them with the current local time, and static predicates recognize the notification-read marker
 * by exact text, optionally also by author.
 */
using System;
using com.alvirel.ee.controller.api.constants;

namespace com.alvirel.ee.controller.api.dto
{
	public class UserComment : APersistentObject
	{
        public const String ARCHIVED_COMMENT = "ARCHIVED";
        public const String SYS_NOTIFICATION_READ_COMMENT = "##AD-NOTIFICATION-COMMENT: MARKED AS READ##";

		private const long serialVersionUID = 1L;
        private string createdBy;
        /// <summary>
        /// A value type, so an unset time is DateTime.MinValue rather than null.
        /// </summary>
        private DateTime createdOn;
        private string comment;
        private bool tagged;
        
        /// <summary>
        /// Nullable; the factories pass their argument through unchanged, so null stays null.
        /// </summary>
        private IdentityType? createdByType;

        public virtual bool isTagged()
        {
            return tagged;
        }

        public virtual void setTagged(bool tagged)
        {
            this.tagged = tagged;
        }

		public virtual string getCreatedBy()
		{
            return createdBy;
        }

		public virtual void setCreatedBy(string createdBy)
		{
			this.createdBy = createdBy;
		}

        public virtual DateTime getCreatedOn()
		{
            return createdOn;
        }

		public virtual void setCreatedOn(DateTime createdOn)
		{
			this.createdOn = createdOn;
		}

		public virtual string getComment()
		{
            return comment;
        }

		public virtual void setComment(string comment)
		{
			this.comment = comment;
		}
        
        public virtual void setCreatedByType(IdentityType? createdByType)
        {
            this.createdByType = createdByType;
        }

        public virtual IdentityType? getCreatedByType()
        {
            return createdByType;
        }
        
        public static UserComment createArchivedUserComment(string identityName, IdentityType? identityType)
        {
            UserComment userComment = new UserComment();
            userComment.setComment(ARCHIVED_COMMENT);
            userComment.setCreatedBy(identityName);
            // DateTime.Now is local time, so the stamp depends on the machine's time zone.
            userComment.setCreatedOn(DateTime.Now);
            userComment.setCreatedByType(identityType);
            return userComment;
        }

        public static UserComment createNotificationReadComment(string identityName, IdentityType? identityType)
        {
            var userComment = new UserComment();
            userComment.setComment(SYS_NOTIFICATION_READ_COMMENT);
            userComment.setCreatedBy(identityName);
            userComment.setCreatedOn(DateTime.Now);
            userComment.setCreatedByType(identityType);
            return userComment;
        }

        /// <summary>
        /// comment must be non-null; userName is dereferenced only when the text matches and must
        /// then be non-null. Matching is exact and case-sensitive, and a null comment text returns
        /// false.
        /// </summary>
        public static bool isSysNotificationReadCommentByUser(UserComment comment, string userName)
        {
            if (SYS_NOTIFICATION_READ_COMMENT.Equals(comment.getComment()) && userName.Equals(comment.getCreatedBy()))
            {
                return true;
            }
            return false;
        }

        public static bool isSysNotificationReadComment(UserComment comment)
        {
            // Ignores the author, so a marker written by any user counts.
            if (SYS_NOTIFICATION_READ_COMMENT.Equals(comment.getComment()))
            {
                return true;
            }
            return false;
        }
    }
}
