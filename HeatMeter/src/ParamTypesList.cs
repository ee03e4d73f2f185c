/*
 * Builds a registry of named parameter descriptors, each pairing a ParamType.Code with the
 * ValueTypes kind its value uses (int, float, array or string). Every entry is a public static
 * field, created once by its initializer when the class is first used. GetObject turns a field
 * name given as text into the matching descriptor by reflection, so callers can choose a parameter
 * from a string. The lookup goes by field name, not by code name, so renaming a field changes
 * which strings resolve. The fields are not readonly, so an assignment elsewhere replaces what
 * later lookups return.
 */
using System;

namespace HeatMeter
{
    /// <summary>
    /// Every public field in this class is a ParamType, which is what lets GetObject cast any field
    /// it finds. A field of another type added here would make that cast throw for its name. No
    /// initializer refers to another field, so declaration order does not affect the values.
    /// </summary>
    public static class ParamTypesList
    {
        /// <summary>
        /// Resolves a descriptor from its exact field name: "LoRaDevEui" returns the object held in
        /// LoRaDevEui, not a new one. Matching is case-sensitive, so "loradeveui" finds nothing. A
        /// name that matches no public field leaves info null, and the GetValue call then throws
        /// NullReferenceException. A null name makes GetField throw ArgumentNullException. Callers
        /// passing arbitrary text have to check the name or catch these.
        /// </summary>
        public static ParamType GetObject(string nameProperty)
        {
            // Reflection runs against this class itself, so only fields declared here can match.
            Type type = typeof(ParamTypesList);
            // GetField with only a name searches public static and instance fields. Because the
            // class is static, any match is one of the static fields below; non-public fields are
            // never found.
            System.Reflection.FieldInfo info = type.GetField(nameProperty);
            // The null target is how a static field is read. Reading it also makes the static
            // initializers run first, so the result is the constructed descriptor unless something
            // has since assigned a different value to the field.
            return (ParamType)info.GetValue(null);

        }

        /// <summary>
        /// The field name and the code differ: GetObject must be given "SerialNumber", while the
        /// descriptor carries NETWORK_ADDRESS.
        /// </summary>
        public static ParamType SerialNumber = new ParamType(ParamType.Code.NETWORK_ADDRESS,
            ParamType.ValueTypes.VALUE_TYPE_INT);
        /// <summary>
        /// FirmwareVersion is distinct from LoRaFirmwareVersion further down, which carries its own
        /// code.
        /// </summary>
        public static ParamType FirmwareVersion = new ParamType(ParamType.Code.FIRMWARE_VERSION,
            ParamType.ValueTypes.VALUE_TYPE_INT);
        /// <summary>
        /// DeviceErrors carries the ERRORS code and NumberResets the MCU_RESETS code, so neither is
        /// found under its code name.
        /// </summary>
        public static ParamType DeviceErrors = new ParamType(ParamType.Code.ERRORS,
            ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType NumberResets = new ParamType(ParamType.Code.MCU_RESETS,
            ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType RS485Baudrate = new ParamType(ParamType.Code.RS485_BAUDRATE,
            ParamType.ValueTypes.VALUE_TYPE_INT);
        /// <summary>
        /// TotalWorkHoursRiazan and ErrorWorkHoursRiazan have codes of their own, separate from
        /// TotalWorkHours and ErrorWorkHours below. The two pairs are distinct descriptors even
        /// though all four are ints.
        /// </summary>
        public static ParamType TotalWorkHoursRiazan = new ParamType(ParamType.Code.TOTAL_WORK_HOURS_RIAZAN,
            ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType ErrorWorkHoursRiazan = new ParamType(ParamType.Code.ERROR_WORK_HOURS_RIAZAN,
            ParamType.ValueTypes.VALUE_TYPE_INT);

        /// <summary>
        /// WaterDirection is still an int like every entry above it; Coefficitent right after is
        /// the first float in the class.
        /// </summary>
        public static ParamType WaterDirection = new ParamType(ParamType.Code.WATER_DIRECTION,
            ParamType.ValueTypes.VALUE_TYPE_INT);
        /// <summary>
        /// Coefficitent is resolved under exactly this spelling. It carries VOLUME_PER_TURN and
        /// uses the float value type.
        /// </summary>
        public static ParamType Coefficitent = new ParamType(ParamType.Code.VOLUME_PER_TURN,
            ParamType.ValueTypes.VALUE_TYPE_FLOAT);
        public static ParamType TotalWorkHours = new ParamType(ParamType.Code.TOTAL_WORK_HOURS,
            ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType ErrorWorkHours = new ParamType(ParamType.Code.ERROR_WORK_HOURS,
            ParamType.ValueTypes.VALUE_TYPE_INT);

        /// <summary>
        /// InputPulse1Volume, InputPulse2Volume and OutPulseVolume carry PULSE_VALUE_IN1,
        /// PULSE_VALUE_IN2 and PULSE_VALUE_OUT, and all three are floats.
        /// </summary>
        public static ParamType InputPulse1Volume = new ParamType(ParamType.Code.PULSE_VALUE_IN1,
            ParamType.ValueTypes.VALUE_TYPE_FLOAT);
        public static ParamType InputPulse2Volume = new ParamType(ParamType.Code.PULSE_VALUE_IN2,
            ParamType.ValueTypes.VALUE_TYPE_FLOAT);
        public static ParamType OutPulseVolume = new ParamType(ParamType.Code.PULSE_VALUE_OUT,
            ParamType.ValueTypes.VALUE_TYPE_FLOAT);
        /// <summary>
        /// Looked up as OutPulseHighTime, although the code it carries is PAUSE_DURATION_OUT; it is
        /// a float like the pulse volumes.
        /// </summary>
        public static ParamType OutPulseHighTime = new ParamType(ParamType.Code.PAUSE_DURATION_OUT,
            ParamType.ValueTypes.VALUE_TYPE_FLOAT);
        /// <summary>
        /// InputConfiguration carries INPUT_EXIST and OutputConfiguration carries
        /// OUTPUT_TYPE_CONFIGURATION. Both are ints, and for both the lookup name and the code name
        /// differ.
        /// </summary>
        public static ParamType InputConfiguration = new ParamType(ParamType.Code.INPUT_EXIST,
            ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType OutputConfiguration = new ParamType(ParamType.Code.OUTPUT_TYPE_CONFIGURATION,
            ParamType.ValueTypes.VALUE_TYPE_INT);
        /// <summary>
        /// ResistanceIn and ResistanceOut are floats and close the pulse and input/output group.
        /// </summary>
        public static ParamType ResistanceIn = new ParamType(ParamType.Code.RESISTANCE_IN,
            ParamType.ValueTypes.VALUE_TYPE_FLOAT);
        public static ParamType ResistanceOut = new ParamType(ParamType.Code.RESISTANCE_OUT,
            ParamType.ValueTypes.VALUE_TYPE_FLOAT);

        /// <summary>
        /// The entries from ResetDeviceMemory down to Qp are ints except Qnominal and Qp, which are
        /// floats.
        /// </summary>
        public static ParamType ResetDeviceMemory = new ParamType(ParamType.Code.RESET_RAM,
            ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType DeviceType = new ParamType(ParamType.Code.DEVICE_TYPE,
            ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType InterfaceModuleType = new ParamType(ParamType.Code.INTEFRACE_MODULE_TYPE,
            ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType NfcExist = new ParamType(ParamType.Code.NFC_EXIST,
            ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType TimeZone = new ParamType(ParamType.Code.TIME_ZONE,
            ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType UnitsType = new ParamType(ParamType.Code.UNITS_TYPE,
            ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType DisplayLanguage = new ParamType(ParamType.Code.DISPLAY_LANG,
            ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType DeltaTempMin = new ParamType(ParamType.Code.DELTA_TEMP_MIN,
            ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType HotWaterTempMin = new ParamType(ParamType.Code.HOT_WATER_TEMP_MIN,
            ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType NominalDiameter = new ParamType(ParamType.Code.NOMINAL_DIAMETER,
            ParamType.ValueTypes.VALUE_TYPE_INT);
        /// <summary>
        /// Qnominal is a float among ints, so code that handles this group generically has to
        /// branch on the ValueTypes of each entry.
        /// </summary>
        public static ParamType Qnominal = new ParamType(ParamType.Code.Q_MONINAL,
            ParamType.ValueTypes.VALUE_TYPE_FLOAT);
        public static ParamType ProductionYear = new ParamType(ParamType.Code.PRODUCTION_YEAR,
            ParamType.ValueTypes.VALUE_TYPE_INT);
        /// <summary>
        /// VerificationDate is declared with the int value type, not string.
        /// </summary>
        public static ParamType VerificationDate = new ParamType(ParamType.Code.VERIFICATION_DATE,
            ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType MbusAddress = new ParamType(ParamType.Code.M_BUS_ADDRESS,
            ParamType.ValueTypes.VALUE_TYPE_INT);
        /// <summary>
        /// OutPulseGenNow carries the code OUT_PULE_GEN_NOW, spelled as the code is declared.
        /// </summary>
        public static ParamType OutPulseGenNow = new ParamType(ParamType.Code.OUT_PULE_GEN_NOW,
            ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType FlowSensorType = new ParamType(ParamType.Code.FLOW_SENSOR_TYPE,
            ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType ImpellerHyst = new ParamType(ParamType.Code.IMPELLER_HYST,
            ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Qp = new ParamType(ParamType.Code.Q_P,
            ParamType.ValueTypes.VALUE_TYPE_FLOAT);        

        /// <summary>
        /// Seven float descriptors, Klinear0 to Klinear6, carry K_LINEAR_0 to K_LINEAR_6 in the
        /// same order. A name built from an index, e.g. "Klinear" + 3, reaches Klinear3 through
        /// GetObject; an index of 7 or more finds no field and throws.
        /// </summary>
        public static ParamType Klinear0 = new ParamType(ParamType.Code.K_LINEAR_0,
           ParamType.ValueTypes.VALUE_TYPE_FLOAT);
        public static ParamType Klinear1 = new ParamType(ParamType.Code.K_LINEAR_1,
           ParamType.ValueTypes.VALUE_TYPE_FLOAT);
        public static ParamType Klinear2 = new ParamType(ParamType.Code.K_LINEAR_2,
           ParamType.ValueTypes.VALUE_TYPE_FLOAT);
        public static ParamType Klinear3 = new ParamType(ParamType.Code.K_LINEAR_3,
           ParamType.ValueTypes.VALUE_TYPE_FLOAT);
        public static ParamType Klinear4 = new ParamType(ParamType.Code.K_LINEAR_4,
           ParamType.ValueTypes.VALUE_TYPE_FLOAT);
        public static ParamType Klinear5 = new ParamType(ParamType.Code.K_LINEAR_5,
           ParamType.ValueTypes.VALUE_TYPE_FLOAT);
        public static ParamType Klinear6 = new ParamType(ParamType.Code.K_LINEAR_6,
           ParamType.ValueTypes.VALUE_TYPE_FLOAT);

        /// <summary>
        /// ArchiveDirect and JournalDirect use the array value type. Outside the LoRa block, they
        /// are the only entries that do.
        /// </summary>
        public static ParamType ArchiveDirect = new ParamType(ParamType.Code.ARCHIVE_DIRECT_ACCESS,
           ParamType.ValueTypes.VALUE_TYPE_ARRAY);
        public static ParamType JournalDirect = new ParamType(ParamType.Code.JOURNAL_DIRECT_ACCESS,
           ParamType.ValueTypes.VALUE_TYPE_ARRAY);

        // Команды работы с модулем связи LoRa
        public static ParamType LoRaCommandRegiser = new ParamType(ParamType.Code.LORA_MODULE_COMMAND_REGISTER,
           ParamType.ValueTypes.VALUE_TYPE_INT);

        /// <summary>
        /// The LoRa entries are ints, except the five from LoRaNwkSKey to LoRaAppKey, which are
        /// arrays.
        /// </summary>
        public static ParamType LoRaFirmwareVersion = new ParamType(ParamType.Code.LORA_MODULE_FIRM_VER,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType LoRaWorkMode = new ParamType(ParamType.Code.LORA_MODULE_WORK_MODE,
            ParamType.ValueTypes.VALUE_TYPE_INT);
        /// <summary>
        /// Resolved only with this exact mixed casing; "LoRaRssi" finds no field.
        /// </summary>
        public static ParamType LoRaRSSi = new ParamType(ParamType.Code.LORA_MODULE_RSSI,
            ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType LoRaAdrEn = new ParamType(ParamType.Code.LORA_MODULE_ADR_EN,
            ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType LoRaAckEn = new ParamType(ParamType.Code.LORA_MODULE_ACK_EN,
            ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType LoRaReceiveDelayRx1 = new ParamType(ParamType.Code.LORA_MODULE_RECEIVE_DELAI_RX1,
            ParamType.ValueTypes.VALUE_TYPE_INT);
        /// <summary>
        /// LoRaJoinAcceptDelay and LoRaReceiveDelayRx1 are plain ints. No unit is attached to them
        /// in this class.
        /// </summary>
        public static ParamType LoRaJoinAcceptDelay = new ParamType(ParamType.Code.LORA_MODULE_JOIN_ACCEPT_DELAY,
            ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType LoRaNumberOfRepeats = new ParamType(ParamType.Code.LORA_MODULE_NUMBER_OF_REPEATS,
            ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType LoRaActivationType  = new ParamType(ParamType.Code.LORA_MODULE_ACTIVATION_TYPE,
            ParamType.ValueTypes.VALUE_TYPE_INT);
        /// <summary>
        /// LoRaDevAddr is an int, unlike the five entries below it, which use the array value type.
        /// </summary>
        public static ParamType LoRaDevAddr = new ParamType(ParamType.Code.LORA_MODULE_DEV_ADDR,
            ParamType.ValueTypes.VALUE_TYPE_INT);
        /// <summary>
        /// LoRaNwkSKey, LoRaAppSKey, LoRaDevEui, LoRaAppEui and LoRaAppKey all use
        /// VALUE_TYPE_ARRAY. How many elements each holds is not given here.
        /// </summary>
        public static ParamType LoRaNwkSKey = new ParamType(ParamType.Code.LORA_MODULE_NWK_SKEY,
            ParamType.ValueTypes.VALUE_TYPE_ARRAY);
        public static ParamType LoRaAppSKey = new ParamType(ParamType.Code.LORA_MODULE_APP_SKEY,
            ParamType.ValueTypes.VALUE_TYPE_ARRAY);
        public static ParamType LoRaDevEui = new ParamType(ParamType.Code.LORA_MODULE_DEV_EUI,
            ParamType.ValueTypes.VALUE_TYPE_ARRAY);
        public static ParamType LoRaAppEui = new ParamType(ParamType.Code.LORA_MODULE_APP_EUI,
            ParamType.ValueTypes.VALUE_TYPE_ARRAY);
        public static ParamType LoRaAppKey = new ParamType(ParamType.Code.LORA_MODULE_APP_KEY,
            ParamType.ValueTypes.VALUE_TYPE_ARRAY);
        
        /// <summary>
        /// Frequency_0 to Frequency_79 map one to one onto LORA_MODULE_FREQUENCY_0 to _79, and all
        /// are ints. "Frequency_" plus an index from 0 to 79 resolves through GetObject, e.g.
        /// "Frequency_5" gives the entry carrying LORA_MODULE_FREQUENCY_5. "Frequency_80" names no
        /// field and throws.
        /// </summary>
        public static ParamType Frequency_0 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_0,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_1 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_1,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_2 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_2,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_3 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_3,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_4 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_4,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_5 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_5,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_6 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_6,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_7 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_7,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_8 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_8,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_9 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_9,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_10 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_10,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_11 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_11,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_12 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_12,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_13 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_13,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_14 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_14,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_15 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_15,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_16 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_16,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_17 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_17,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_18 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_18,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_19 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_19,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_20 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_20,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_21 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_21,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_22 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_22,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_23 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_23,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_24 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_24,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_25 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_25,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_26 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_26,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_27 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_27,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_28 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_28,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_29 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_29,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_30 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_30,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_31 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_31,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        /// <summary>
        /// Frequency_32 to Frequency_42 each share their code with one of the named entries at the
        /// end of the class.
        /// </summary>
        public static ParamType Frequency_32 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_32,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_33 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_33,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_34 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_34,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_35 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_35,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_36 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_36,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_37 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_37,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_38 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_38,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_39 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_39,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_40 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_40,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_41 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_41,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_42 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_42,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_43 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_43,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_44 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_44,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_45 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_45,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_46 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_46,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_47 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_47,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_48 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_48,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_49 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_49,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_50 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_50,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_51 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_51,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_52 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_52,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_53 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_53,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_54 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_54,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_55 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_55,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_56 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_56,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_57 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_57,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_58 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_58,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_59 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_59,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_60 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_60,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_61 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_61,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_62 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_62,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_63 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_63,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_64 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_64,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_65 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_65,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_66 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_66,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_67 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_67,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_68 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_68,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_69 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_69,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_70 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_70,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_71 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_71,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_72 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_72,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_73 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_73,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_74 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_74,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_75 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_75,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_76 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_76,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_77 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_77,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_78 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_78,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType Frequency_79 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_79,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        /// <summary>
        /// Frequency_RX2 is named with a suffix, not an index, so a loop over indexed names never
        /// reaches it.
        /// </summary>
        public static ParamType Frequency_RX2 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_RX2,
           ParamType.ValueTypes.VALUE_TYPE_INT);

        /// <summary>
        /// From here on, each entry reuses a code already held by a Frequency field. ModuleInfo
        /// shares LORA_MODULE_FREQUENCY_32 with Frequency_32 but declares the string value type.
        /// The two are separate objects, so GetObject("ModuleInfo") and GetObject("Frequency_32")
        /// return descriptors with the same code and different value types.
        /// </summary>
        public static ParamType ModuleInfo = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_32,
           ParamType.ValueTypes.VALUE_TYPE_STRING);
        /// <summary>
        /// ServerType, ConnectionType and MessageFormat reuse codes 33 to 35 and keep the int value
        /// type. Apart from the field name, each is built the same way as Frequency_33 to
        /// Frequency_35.
        /// </summary>
        public static ParamType ServerType = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_33,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType ConnectionType = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_34,
           ParamType.ValueTypes.VALUE_TYPE_INT);
        public static ParamType MessageFormat = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_35,
           ParamType.ValueTypes.VALUE_TYPE_INT);

        /// <summary>
        /// ConnectionApn through ServerToken2 reuse codes 36 to 42 with the string value type,
        /// while Frequency_36 to Frequency_42 declare int for the same codes.
        /// </summary>
        public static ParamType ConnectionApn = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_36,
           ParamType.ValueTypes.VALUE_TYPE_STRING);
        public static ParamType ServerAddress = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_37,
           ParamType.ValueTypes.VALUE_TYPE_STRING);
        /// <summary>
        /// ServerPort is declared as a string, not an int.
        /// </summary>
        public static ParamType ServerPort = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_38,
           ParamType.ValueTypes.VALUE_TYPE_STRING);
        public static ParamType ServerLogin = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_39,
           ParamType.ValueTypes.VALUE_TYPE_STRING);
        public static ParamType ServerPassword = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_40,
           ParamType.ValueTypes.VALUE_TYPE_STRING);
        public static ParamType ServerToken1 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_41,
           ParamType.ValueTypes.VALUE_TYPE_STRING);
        /// <summary>
        /// ServerToken2 ends the reused range at LORA_MODULE_FREQUENCY_42. Frequency_43 onward have
        /// no second name in this class.
        /// </summary>
        public static ParamType ServerToken2 = new ParamType(ParamType.Code.LORA_MODULE_FREQUENCY_42,
           ParamType.ValueTypes.VALUE_TYPE_STRING);
    }
}
