/*
 * Declares the monitoring sources for the signing API, all in the "CoSignAPI" category:
 * per-operation timing events, entry counts, failure events and an OCSP property bag. Attributes
 * bind each static field to a counter and an event source of the same name, and the monitoring
 * runtime reads them once Init starts it. DSAAPI.Init calls Init, and DSAException fires the four
 * failure events as it is constructed.
 */
using DocuSign.Monitoring;
using DocuSign.Platform.Runtime;

// Definition of Kazmon counters needed for the published performance metrics.

namespace Com.DocuSign.DSA
{
    internal class KazmonAPI
    {
        /// <summary>
        /// This category is shared by every counter and event source below, and it is also the
        /// application name passed to the runtime.
        /// </summary>
        private const string COSIGNAPI_KAZ_CATEGORY = "CoSignAPI";

        /// <summary>
        /// The application runtime is initialized before the monitoring runtime, which gets default
        /// settings. Any failure propagates to DSAAPI.Init, which logs it as a warning and carries
        /// on.
        /// </summary>
        public static void Init()
        {
            global::DocuSign.Platform.Runtime.ApplicationRuntime.Initialize(COSIGNAPI_KAZ_CATEGORY);
            var monitoringRuntimeSettings = new MonitoringRuntimeSettings();
            global::DocuSign.Monitoring.MonitoringRuntime.Initialize(monitoringRuntimeSettings);
        }

        /// <summary>
        /// Timing events measure the Duration property of each event in seconds and bucket it by
        /// the Ranges bounds from 5 to 1000. They are split by the Description property and marked
        /// as success or failure by the Success property. The same setup repeats for PKCS1 signing,
        /// signature size, certificate chain, CRL, OCSP and timestamp.
        /// </summary>
        [Counter("SignPKCS7", COSIGNAPI_KAZ_CATEGORY,
                 InstanceProperty = "Description",
                 DisplayUnit = CounterUnit.Seconds,
                 Ranges = new[] { 5.0, 10.0, 20.0, 50.0, 75.0, 100.0, 200.0, 500.0, 750.0, 1000.0 },
                 MeasureProperty = "Duration",
                 SuccessProperty = "Success")]
        [EventSource("SignPKCS7", COSIGNAPI_KAZ_CATEGORY)]        
        public static TimingEventSource SignPKCS7TimingEvent = new TimingEventSource();

        /// <summary>
        /// Each timed operation has a matching private count source whose name adds " Entry Count".
        /// </summary>
        [EventSource("SignPKCS7 Entry Count", COSIGNAPI_KAZ_CATEGORY)]
        [Counter("SignPKCS7 Entry Count", COSIGNAPI_KAZ_CATEGORY)]
        private static CountEventSource SignPKCS7EntryCounter = new CountEventSource();

        /// <summary>
        /// Here the EventSource attribute comes before Counter; the order of attributes does not
        /// change their meaning in C#.
        /// </summary>
        [EventSource("SignPKCS1", COSIGNAPI_KAZ_CATEGORY)]
        [Counter("SignPKCS1", COSIGNAPI_KAZ_CATEGORY,
                 InstanceProperty = "Description",
                 DisplayUnit = CounterUnit.Seconds,
                 Ranges = new[] { 5.0, 10.0, 20.0, 50.0, 75.0, 100.0, 200.0, 500.0, 750.0, 1000.0 },
                 MeasureProperty = "Duration",
                 SuccessProperty = "Success")]
        public static TimingEventSource SignPKCS1TimingEvent = new TimingEventSource();

        [Counter("SignPKCS1 Entry Count", COSIGNAPI_KAZ_CATEGORY)]
        [EventSource("SignPKCS1 Entry Count", COSIGNAPI_KAZ_CATEGORY)]
        private static CountEventSource SignPKCS1EntryCounter = new CountEventSource();

        [Counter("GetSignatureSize", COSIGNAPI_KAZ_CATEGORY,
                 InstanceProperty = "Description",
                 DisplayUnit = CounterUnit.Seconds,
                 Ranges = new[] { 5.0, 10.0, 20.0, 50.0, 75.0, 100.0, 200.0, 500.0, 750.0, 1000.0 },
                 MeasureProperty = "Duration",
                 SuccessProperty = "Success")]
        [EventSource("GetSignatureSize", COSIGNAPI_KAZ_CATEGORY)]
        public static TimingEventSource GetSignatureSizeTimingEvent = new TimingEventSource();

        [Counter("GetSignatureSize Entry Count", COSIGNAPI_KAZ_CATEGORY)]
        [EventSource("GetSignatureSize Entry Count", COSIGNAPI_KAZ_CATEGORY)]
        private static CountEventSource GetSignatureSizeEntryCounter = new CountEventSource();

        [EventSource("GetCertificateChain", COSIGNAPI_KAZ_CATEGORY)]
        [Counter("GetCertificateChain", COSIGNAPI_KAZ_CATEGORY,
                 InstanceProperty = "Description",
                 DisplayUnit = CounterUnit.Seconds,
                 Ranges = new[] { 5.0, 10.0, 20.0, 50.0, 75.0, 100.0, 200.0, 500.0, 750.0, 1000.0 },
                 MeasureProperty = "Duration",
                 SuccessProperty = "Success")]
        public static TimingEventSource GetCertificateChainTimingEvent = new TimingEventSource();

        [Counter("GetCertificateChain Entry Count", COSIGNAPI_KAZ_CATEGORY)]
        [EventSource("GetCertificateChain Entry Count", COSIGNAPI_KAZ_CATEGORY)]
        private static CountEventSource GetCertificateChainEntryCounter = new CountEventSource();

        [Counter("GetCRL", COSIGNAPI_KAZ_CATEGORY,
                 InstanceProperty = "Description",
                 DisplayUnit = CounterUnit.Seconds,
                 Ranges = new[] { 5.0, 10.0, 20.0, 50.0, 75.0, 100.0, 200.0, 500.0, 750.0, 1000.0 },
                 MeasureProperty = "Duration",
                 SuccessProperty = "Success")]
        [EventSource("GetCRL", COSIGNAPI_KAZ_CATEGORY)]
        public static TimingEventSource GetCRLTimingEvent = new TimingEventSource();

        [Counter("GetCRL Entry Count", COSIGNAPI_KAZ_CATEGORY)]
        [EventSource("GetCRL Entry Count", COSIGNAPI_KAZ_CATEGORY)]
        private static CountEventSource GetCRLEntryCounter = new CountEventSource();

        [Counter("GetOCSP", COSIGNAPI_KAZ_CATEGORY,
                 InstanceProperty = "Description",
                 DisplayUnit = CounterUnit.Seconds,
                 Ranges = new[] { 5.0, 10.0, 20.0, 50.0, 75.0, 100.0, 200.0, 500.0, 750.0, 1000.0 },
                 MeasureProperty = "Duration",
                 SuccessProperty = "Success")]
        [EventSource("GetOCSP", COSIGNAPI_KAZ_CATEGORY)]
        public static TimingEventSource GetOCSPTimingEvent = new TimingEventSource();

        [Counter("GetOCSP Entry Count", COSIGNAPI_KAZ_CATEGORY)]
        [EventSource("GetOCSP Entry Count", COSIGNAPI_KAZ_CATEGORY)]
        private static CountEventSource GetOCSPEntryCounter = new CountEventSource();

        [EventSource("GetTimeStamp", COSIGNAPI_KAZ_CATEGORY)]
        [Counter("GetTimeStamp", COSIGNAPI_KAZ_CATEGORY,
                 InstanceProperty = "Description",
                 DisplayUnit = CounterUnit.Seconds,
                 Ranges = new[] { 5.0, 10.0, 20.0, 50.0, 75.0, 100.0, 200.0, 500.0, 750.0, 1000.0 },
                 MeasureProperty = "Duration",
                 SuccessProperty = "Success")]
        public static TimingEventSource GetTimeStampTimingEvent = new TimingEventSource();

        [EventSource("GetTimeStamp Entry Count", COSIGNAPI_KAZ_CATEGORY)]
        [Counter("GetTimeStamp Entry Count", COSIGNAPI_KAZ_CATEGORY)]
        private static CountEventSource GetTimeStampEntryCounter = new CountEventSource();

        /// <summary>
        /// Failure sources are exception events that, in this code, only
        /// DSAException.ReportKazmonException feeds; Sign Failure receives the SignFailed messages.
        /// </summary>
        [Counter("Sign Failure", COSIGNAPI_KAZ_CATEGORY)]
        [EventSource("Sign Failure", COSIGNAPI_KAZ_CATEGORY)]
        public static ExceptionEventSource SignFailureEvent = new ExceptionEventSource();

        /// <summary>
        /// Receives the GetCRLFailed messages.
        /// </summary>
        [Counter("CRL Failure", COSIGNAPI_KAZ_CATEGORY)]
        [EventSource("CRL Failure", COSIGNAPI_KAZ_CATEGORY)]
        public static ExceptionEventSource CRLFailureEvent = new ExceptionEventSource();

        /// <summary>
        /// Receives the OCSPGetFailed messages.
        /// </summary>
        [EventSource("OCSP Failure", COSIGNAPI_KAZ_CATEGORY)]
        [Counter("OCSP Failure", COSIGNAPI_KAZ_CATEGORY)]
        public static ExceptionEventSource OCSPFailureEvent = new ExceptionEventSource();
        /// <summary>
        /// Receives the GetTimeInfoFailed messages.
        /// </summary>
        [EventSource("Time Stamp Failure", COSIGNAPI_KAZ_CATEGORY)]
        [Counter("Time Stamp Failure", COSIGNAPI_KAZ_CATEGORY)]
        public static ExceptionEventSource TimeStampFailureEvent = new ExceptionEventSource();

        /// <summary>
        /// A property-bag source whose counter is split by the Description property.
        /// </summary>
        [Counter("OCSP Exception", COSIGNAPI_KAZ_CATEGORY, InstanceProperty = "Description")]
        [EventSource("OCSP Exception", COSIGNAPI_KAZ_CATEGORY)]
        public static PropertyBagEventSource OCSPExceptionPropertyBag = new PropertyBagEventSource();        
    }
}
