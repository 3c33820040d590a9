/*
 * Groups the application's enumerations: navigation steps, access levels, drop-down identifiers
 * and scopes, message priority and type, ownership, referral type, server mode, session variables
 * and record state. Several enums share numeric values. eDropDown repeats eApplicationDropDowns
 * from 1 upward and reuses the value blocks of eOfficeDropdowns and eUserDropdowns. As a result,
 * an integer cast moves a value between these enums and lands on the member with the same name.
 */
namespace Dorsavan.Enums
{
    /// <summary>
    /// First is 0, so an unassigned Navigation field reads as First.
    /// </summary>
    public enum Navigation
    {
        First,
        Previous,
        Next,
        Last
    }
    /// <summary>
    /// Values rise from None (0) to ReadWrite (2), so a numeric comparison such as access &gt;=
    /// ReadOnly covers both ReadOnly and ReadWrite; an unset field defaults to None.
    /// </summary>
    public enum eAccess
    {
        None = 0,
        ReadOnly = 1,
        ReadWrite = 2
    }
    /// <summary>
    /// Numbering starts at Ethnicity = 1 and each later member adds one, so Title is 2 and
    /// Therapists is 85; 0 has no name here, which matches eDropDown.Dynamic.
    /// </summary>
    public enum eApplicationDropDowns
    {
        Ethnicity = 1,
        Title,
        Gender,
        Occupational_Area,
        Outcome,
        Marital_status,
        Employer,
        Job_Sub_category,
        All_Supervisors,
        Job_Center_list,
        NDPA_Lookup,
        Case_Workers,
        Qualifications,
        Awarding_Body,
        BenefitCodes,
        Employment_Type,
        NDDPStatus,
        NDDPDisabilityType,
        NDDPHearAbout,
        Secondary_Benefit_Codes,
        Permitted_Work_Eligibility,
        ALIClass,
        Placements,
        Training,
        TrainingCompany,
        AbsenceMotive,
        AbsenceReason,
        DisciplinaryLetter_Template,
        SystemLetter_Template,
        ProgramActivities,
        DaysOfWeek,
        AttendancePeriods,
        InterventionActions,
        InterventionOutcomes,
        DbActions,
        LSC_A10_Funding_Stream,
        LSC_A15_Programme_Type,
        LSC_A16_Programme_Entry_Route,
        LSC_A18_Main_Delivery_Method,
        LSC_A34_Completion_Status,
        LSC_A35_Learning_Outcome,
        LSC_A46_Aim_Monitoring,
        LSC_A50_Learning_Ended,
        LSC_A53_Add_Learning_Needs,
        LSC_A54_Broker_Contract,
        LSC_E11_Industry_Sector,
        LSC_E12_Employment_Status,
        LSC_E13_ESF_Learner_Emp_Status,
        LSC_E14_ESF_Unemp_Time,
        LSC_E15_Employer_Size,
        LSC_E16_ESF_Addr_Gender_Type,
        LSC_E18_Delivery_Mode,
        LSC_E19_Support_Measures,
        LSC_E20_Learner_Background,
        LSC_E21_Support_Measures_Disabs,
        LSC_L12_Etnicity,
        LSC_L14_Learning_Disabs,
        LSC_L15_Disabilities,
        LSC_L16_Learning_Diffs,
        LSC_L24_Countries,
        LSC_L25_L44_Provider_Name,
        LSC_L28_Enhanced_Funding,
        LSC_L34_Learner_Support,
        LSC_L35_Attained_Level,
        LSC_L36_Learner_Status,
        LSC_L37_L47_Employment_Status,
        LSC_L39_Destination,
        LSC_L46_Provider_RefNo,
        LSC_Occupational_Area,
        LSC_Client_Data_Usage,
        SOCMajor,
        JobSuitability,
        JobProspects,
        PLMScore,
        BSASkills,
        TestMethods,
        NeedsTypes,
        JobBrokers,
        ConditionManagement,
        ClientTracking_Periods,
        Appointees,
        BMSActivityType,
        LSC_A06_ESF_DataSet,
        BMSFrequency,
        Therapists
    }
    public enum eDataType
    {
        Normal,
        Link,
        Reference
    }
    /// <summary>
    /// Dynamic takes 0, which pushes Ethnicity to 1 and keeps every member from Ethnicity to
    /// Therapists (85) equal to its eApplicationDropDowns counterpart; the jumps at 201, 301 and
    /// 701 start separate blocks.
    /// </summary>
    public enum eDropDown
    {
        Dynamic,
        Ethnicity,
        Title,
        Gender,
        Occupational_Area,
        Outcome,
        Marital_status,
        Employer,
        Job_Sub_category,
        All_Supervisors,
        Job_Center_list,
        NDPA_Lookup,
        Case_Workers,
        Qualifications,
        Awarding_Body,
        BenefitCodes,
        Employment_Type,
        NDDPStatus,
        NDDPDisabilityType,
        NDDPHearAbout,
        Secondary_Benefit_Codes,
        Permitted_Work_Eligibility,
        ALIClass,
        Placements,
        Training,
        TrainingCompany,
        AbsenceMotive,
        AbsenceReason,
        DisciplinaryLetter_Template,
        SystemLetter_Template,
        ProgramActivities,
        DaysOfWeek,
        AttendancePeriods,
        InterventionActions,
        InterventionOutcomes,
        DbActions,
        LSC_A10_Funding_Stream,
        LSC_A15_Programme_Type,
        LSC_A16_Programme_Entry_Route,
        LSC_A18_Main_Delivery_Method,
        LSC_A34_Completion_Status,
        LSC_A35_Learning_Outcome,
        LSC_A46_Aim_Monitoring,
        LSC_A50_Learning_Ended,
        LSC_A53_Add_Learning_Needs,
        LSC_A54_Broker_Contract,
        LSC_E11_Industry_Sector,
        LSC_E12_Employment_Status,
        LSC_E13_ESF_Learner_Emp_Status,
        LSC_E14_ESF_Unemp_Time,
        LSC_E15_Employer_Size,
        LSC_E16_ESF_Addr_Gender_Type,
        LSC_E18_Delivery_Mode,
        LSC_E19_Support_Measures,
        LSC_E20_Learner_Background,
        LSC_E21_Support_Measures_Disabs,
        LSC_L12_Etnicity,
        LSC_L14_Learning_Disabs,
        LSC_L15_Disabilities,
        LSC_L16_Learning_Diffs,
        LSC_L24_Countries,
        LSC_L25_L44_Provider_Name,
        LSC_L28_Enhanced_Funding,
        LSC_L34_Learner_Support,
        LSC_L35_Attained_Level,
        LSC_L36_Learner_Status,
        LSC_L37_L47_Employment_Status,
        LSC_L39_Destination,
        LSC_L46_Provider_RefNo,
        LSC_Occupational_Area,
        LSC_Client_Data_Usage,
        SOCMajor,
        JobSuitability,
        JobProspects,
        PLMScore,
        BSASkills,
        TestMethods,
        NeedsTypes,
        JobBrokers,
        ConditionManagement,
        ClientTracking_Periods,
        Appointees,
        BMSActivityType,
        LSC_A06_ESF_DataSet,
        BMSFrequency,
        Therapists,
        /// <summary>
        /// Program_By_Office through ClientTracking_Caseworkers_By_Office run 201 to 207, the same
        /// values as eOfficeDropdowns.
        /// </summary>
        Program_By_Office = 201,
        Caseworker_By_Office,
        Job_Centre_By_Office,
        NDPA_By_Office,
        Referal_Types_By_Office,
        Active_Supervisors_By_Office,
        ClientTracking_Caseworkers_By_Office,
        /// <summary>
        /// Districts, Offices and Caseworkers are 301 to 303, matching eUserDropdowns.
        /// </summary>
        Districts = 301,
        Offices,
        Caseworkers,
        /// <summary>
        /// The CRM block runs from 701 for CRMSourceType to 711 for CRMContactType, and no other
        /// enum declared here repeats these values.
        /// </summary>
        CRMSourceType = 701,
        CRMCurrentStatus,
        CRMTypeOptions,
        CRMActivityType,
        CRMLocationType,
        CRMPriorityType,
        CRMStageType,
        CRMStatusType,
        CRMEventType,
        CRMContactMethodType,
        CRMContactType
    }
    public enum eDropDownScope
    {
        Application,
        Session,
        Office,
        User
    }
    /// <summary>
    /// High is 2 and Low is 1, so High compares greater; default(eMessagePriority) is 0, which
    /// names neither member.
    /// </summary>
    public enum eMessagePriority
    {
        High = 2,
        Low = 1
    }
    public enum eMessageType
    {
        Error,
        Warning,
        Validation,
        Information
    }
    public enum eOfficeDropdowns
    {
        Program_By_Office = 201,
        Caseworker_By_Office,
        Job_Centre_By_Office,
        NDPA_By_Office,
        Referal_Types_By_Office,
        Active_Supervisors_By_Office,
        ClientTracking_Caseworkers_By_Office
    }
    /// <summary>
    /// None is 0 and so is the default value.
    /// </summary>
    public enum eOwner
    {
        None,
        SingleParent,
        MultiTypeSingleParent,
        MultiTypeMultiParent
    }
    /// <summary>
    /// CMP is 1 and JobBroker 2, so an unset eReferralType holds 0, outside both named members.
    /// </summary>
    public enum eReferralType
    {
        CMP = 1,
        JobBroker
    }
    /// <summary>
    /// Live is 0, so a field of this type that was never assigned reads as Live.
    /// </summary>
    public enum eServerMode
    {
        Live,
        Local,
        Development,
        Staging
    }
    /// <summary>
    /// Members run from Program = 0 to Active_office_Supervisors = 5; unlike eOfficeDropdowns these
    /// have no offset, so their numbers overlap the low eDropDown values rather than its 201 block.
    /// </summary>
    public enum eSessionDropDowns
    {
        Program,
        Caseworker,
        Job_Centre,
        NDPA,
        Referal_Types,
        Active_office_Supervisors
    }
    public enum eSessionVariables
    {
        Session
    }
    /// <summary>
    /// Added is 0, so an unassigned eState reads as Added rather than Clean.
    /// </summary>
    public enum eState
    {
        Added,
        Clean,
        Dirty,
        Deleted,
        Removed
    }
    /// <summary>
    /// Same 301 to 303 numbering as the matching eDropDown members.
    /// </summary>
    public enum eUserDropdowns
    {
        Districts = 301,
        Offices,
        Caseworkers
    }
}
