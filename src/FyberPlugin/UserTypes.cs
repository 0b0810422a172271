/*
 * Groups enumerations of user profile attributes: education, connection type, gender, marital
 * status, sexual orientation and ethnicity.
 */
namespace FyberPlugin {
    public enum UserEducation {
        /// <summary>
        /// Each enum keeps its declared order, so the underlying integer values start at zero, with
        /// other as 0 here.
        /// </summary>
        other,
        none,
        high_school,
        in_college,
        some_college,
        associates,
        bachelors,
        masters,
        doctorate
    }

    public enum UserConnection {
        wifi,
        three_g
    }

    public enum UserGender {
        male,
        female,
        other
    }

    public enum UserMaritalStatus {
        single,
        relationship,
        married,
        divorced,
        engaged
    }

    public enum UserSexualOrientation {
        straight,
        bisexual,
        gay,
        unknown
    }

    public enum UserEthnicity {
        asian,
        black,
        hispanic,
        indian,
        middle_eastern,
        native_american,
        pacific_islander,
        white,
        other
    }
}
