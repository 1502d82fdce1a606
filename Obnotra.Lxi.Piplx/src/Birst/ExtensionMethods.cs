using System;
using Obnotra.Lxi.Piplx;

using Obnotra.Lxi.Piplx.Birst;
using Obnotra.Lxi.Communication;

namespace Obnotra.Lxi.Piplx.Birst {

    #region Extensions
    #region extensions for MatrixSubunit

    /// <summary>
    /// The set of of extension methods for the <see cref="MatrixSubunit">MatrixSubunit</see> class.
    /// </summary>
    public static class MatrixSubunitExtensions {
        /// <summary>
        /// This extension method replaces the <see cref="BirstM1T.Measurement">BirstM1T.Measurement</see> method,
        /// which is obsolete.
        /// </summary>
        /// <param name="subunit">Instance of the subunit</param>
        /// <returns>Value of the measurement</returns>
        public static Int32 DoBirstMeasuremnt(this MatrixSubunit subunit) {
            // The unsigned reading is cast to Int32, so values above Int32.MaxValue turn negative.
            return (Int32)BirstUtils.Measurement(subunit.Card, subunit.SubunitNumber);
        }
        /// <summary>
        /// This extension method returns Axis1 parameter of the BIRST capabilities register.
        /// </summary>
        /// <param name="subunit">Instance of the subunit</param>
        public static Int32 GetBirstAxis1(this MatrixSubunit subunit) {
            return GetBirstInfoItem<Int32>(subunit, BirstInfoItem.Axis1);
        }
        /// <summary>
        /// This extension method returns Axis2 parameter of the BIRST capabilities register.
        /// </summary>
        /// <param name="subunit">Instance of the subunit</param>
        public static Int32 GetBirstAxis2(this MatrixSubunit subunit) {
            return GetBirstInfoItem<Int32>(subunit, BirstInfoItem.Axis2);
        }
        /// <summary>
        /// Internal method, which returns a value of the requested parameter
        /// in the BIRST capabilities register.
        /// </summary>
        /// <param name="subunit">Instance of the subunit</param>
        /// <param name="item">Requested parameter</param>
        /// <typeparam name="TInfo">The return type of a value</typeparam>
        internal static TInfo GetBirstInfoItem<TInfo>(this MatrixSubunit subunit, BirstInfoItem item) {
            BirstAxis axis1, axis2;
            UInt32 line1, line2, poles;

            // One card call fills all five values, and only the requested one is returned.
            BirstUtils.BirstInfo(subunit.Card, subunit.SubunitNumber, out poles, out axis1, out line1, out axis2, out line2);
            switch(item) {
                case BirstInfoItem.Axis1:
                    // The value is boxed and then unboxed to TInfo, so the unbox succeeds only if
                    // TInfo matches the boxed runtime type; otherwise it throws
                    // InvalidCastException.
                    return (TInfo)(Object)axis1;
                case BirstInfoItem.Axis2:
                    return (TInfo)(Object)axis2;
                case BirstInfoItem.Line1:
                    return (TInfo)(Object)line1;
                case BirstInfoItem.Line2:
                    return (TInfo)(Object)line2;
                case BirstInfoItem.Poles:
                    return (TInfo)(Object)poles;
                default:
                    // An item outside the enum gives the default of TInfo, which is zero or null.
                    return default(TInfo);
            }
        }
        /// <summary>
        /// This extension method returns Line1 parameter of the BIRST capabilities register.
        /// </summary>
        /// <param name="subunit">Instance of the subunit</param>
        public static Int32 GetBirstLine1(this MatrixSubunit subunit) {
            return (Int32)GetBirstInfoItem<UInt32>(subunit, BirstInfoItem.Line1);
        }
        /// <summary>
        /// This extension method returns Line2 parameter of the BIRST capabilities register.
        /// </summary>
        /// <param name="subunit">Instance of the subunit</param>
        public static Int32 GetBirstLine2(this MatrixSubunit subunit) {
            return (Int32)GetBirstInfoItem<UInt32>(subunit, BirstInfoItem.Line2);
        }
        /// <summary>
        /// This extension method returns Poles parameter of the BIRST capabilities register.
        /// </summary>
        /// <param name="subunit">Instance of the subunit</param>
        public static Int32 GetBirstPoles(this MatrixSubunit subunit) {
            return (Int32)GetBirstInfoItem<UInt32>(subunit, BirstInfoItem.Poles);
        }
        /// <summary>
        /// Method checks whether the subunit supports BIRST.
        /// </summary>
        /// <param name="subunit">Instance of the subunit</param>
        /// <returns>
        /// true if subunit supports BIRST; otherwise, false.
        /// </returns>
        public static Boolean HasBirst(this MatrixSubunit subunit) {
            // This is delegated to the card-level HasBirst, which treats any zero axis or line as
            // no BIRST.
            return subunit.Card.HasBirst(subunit.SubunitNumber);
        }
        /// <summary>
        /// Enumeration of the BIRST capabilities register parameters.
        /// </summary>
        internal enum BirstInfoItem {
            /// <summary>Axis1 parameter</summary>
            Axis1,
            /// <summary>Axis2 parameter</summary>            
            Axis2,
            /// <summary>Line1 parameter</summary>
            Line1, 
            /// <summary>Line2 parameter</summary>            
            Line2, 
            /// <summary>Poles parameter</summary>
            Poles
        };
    }
    #endregion

    #region extensions for PiplxCard
    /// <summary>
    /// The set of the extension methods for the <see cref="PiplxCard">PiplxCard</see> class.
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(false)]
    [CLSCompliant(false)]
    public static class PiplxCardBirstExtensions {
        /// <summary>Error code raised for an invalid parameter.</summary>
        private const Int32 InvalidParameterError = 50;
        /// <summary>Error code returned by the remote side for a subunit without BIRST.</summary>
        private const Int32 RemoteSubunitError = 16777216;

        /// <summary>
        /// This method returns one of the valid
        /// <see cref="BirstAttributes">BirstAttributes</see> values.
        /// </summary>
        /// <param name="card">Instance of the card</param>
        /// <param name="attribute">
        /// One of the valid <see cref="BirstAttributes">BirstAttributes</see> values.
        /// </param>
        public static Int32 GetBirstAttribute(this PiplxCard card, BirstAttributes attribute) {
            // the returned value is correct only for the single subunit cards
            // routines for multisubunit cards are unknown
            return (Int32)BirstUtils.BirstGetAttribute(card, 1, true, attribute);            
        }
        /// <summary>
        /// This method returns the value of the given attribute as the requested type.
        /// </summary>
        /// <param name="card">Instance of the card</param>
        /// <param name="attribute">
        /// One of the valid <see cref="BirstAttributes">BirstAttributes</see> values.
        /// </param>
        /// <typeparam name="T">The returned type</typeparam>
        public static T GetBirstAttribute<T>(this PiplxCard card, BirstAttributes attribute) {
            // the returned value is correct only for the single subunit cards 
            // routines for multisubunit cards are unknown
            UInt32 tmp = BirstUtils.BirstGetAttribute(card, 1, true, attribute); 
            // The unsigned value is boxed and then unboxed to T, so T must match the boxed runtime
            // type or an InvalidCastException is thrown.
            return (T)(Object)tmp;
        }
        /// <summary>
        ///  This method returns capabilities register.
        /// </summary>
        /// <param name="card">Instance of the card</param>
        public static BirstControls1 GetBirstCapabilities(this PiplxCard card) {
            // The full capabilities register is read even though only one field is returned.
            return card.GetBirstCapabilities<BirstControls1>(BirstCapabilitiesItem.Capabilities);
        }
        /// <summary>
        ///  Internal method, which returns a value of the requested item in
        ///  the BIRST capabilities register.
        /// </summary>
        /// <param name="card">Instance of the card</param>
        /// <param name="item">Requested item</param>
        /// <typeparam name="TInfo">The returned type</typeparam>
        internal static TInfo GetBirstCapabilities<TInfo>(this PiplxCard card, BirstCapabilitiesItem item) {
            BirstTopology topology;
            BirstControls1 capabilities;
            UInt32 refRes;

            BirstUtils.BirstCapabilities(card, out topology, out capabilities, out refRes);
            switch(item) {
                case BirstCapabilitiesItem.Capabilities:
                    return (TInfo)(Object)capabilities;
                case BirstCapabilitiesItem.ReferenceResistance:
                    return (TInfo)(Object)refRes;
                case BirstCapabilitiesItem.Topology:
                    return (TInfo)(Object)topology;
                default:
                    return default(TInfo);
            }
        }
        /// <summary>
        /// This method returns the value of the BIRST control register of the requested type.
        /// </summary>
        /// <param name="card">Instance of the card</param>
        /// <typeparam name="TRegister">Control register</typeparam>
        public static TRegister GetBirstControlRegister<TRegister>(this PiplxCard card) {
            try {
                // The register is picked by simple type name, so any type with the matching name,
                // in any namespace, takes these branches.
                switch(typeof(TRegister).Name) {
                    case "BirstControls1":
                        return (TRegister)Enum.Parse(typeof(TRegister), BirstUtils.BirstGetControls(card, BirstControlRegister.Register1).ToString());
                    case "BirstControls2":
                        return (TRegister)Enum.Parse(typeof(TRegister), BirstUtils.BirstGetControls(card, BirstControlRegister.Register2).ToString());
                    default:
                        break;
                }
            }
            catch(PiplxException err) {
                // Error 50, an invalid parameter, is swallowed and gives the default value, zero.
                // Any other error is thrown again.
                if(err.ErrorCode != InvalidParameterError) {
                    throw err;
                }
            }
            // This is also reached for a type name that is neither register type.
            return default(TRegister);
        }
        /// <summary>
        /// This method returns reference resistance
        /// </summary>
        /// <param name="card">Instance of the card</param>
        public static Int32 GetBisrtReferenceResistance(this PiplxCard card) {
            // The unsigned milliohm value is unboxed as the UInt32 it is, then converted.
            return (Int32)card.GetBirstCapabilities<UInt32>(BirstCapabilitiesItem.ReferenceResistance);
        }
        /// <summary>
        /// This method returns topology type.
        /// </summary>
        /// <param name="card">Instance of the card</param>
        public static BirstTopology GetBirstTopology(this PiplxCard card) {
            return card.GetBirstCapabilities<BirstTopology>(BirstCapabilitiesItem.Topology);
        }
        /// <summary>
        ///  Method checks whether the subunit supports BIRST.
        /// </summary>
        /// <param name="card">Instance of the card</param>
        /// <param name="subunitNumber"> Number of the subunit</param>
        /// <exception cref="DeviceException">NonExistent subunit</exception>
        /// <exception cref="ServerBridgeException">Any error with communication</exception>
        /// <returns>
        /// true if the subunit exists and supports BIRST; otherwise, false.
        /// </returns>
        public static Boolean HasBirst(this PiplxCard card, Int32 subunitNumber = 1) {
            try {
                BirstAxis axis1, axis2;
                UInt32 line1, line2, poles;
                BirstUtils.BirstInfo(card, subunitNumber, out poles, out axis1, out line1, out axis2, out line2);
                // All four values must be non-zero. This is stricter than
                // BirstCardInfo.IsBirstSubunit, which needs only one line to be non-zero.
                return ((axis1 == 0) || (axis2 == 0) || (line1 == 0) || (line2 == 0)) ? false : true;
            }
            catch(ServerBridgeException error) {
                // This remote error code means the subunit has no BIRST, so it is reported as
                // false instead of thrown.
                if(error.ErrorCode == RemoteSubunitError) {
                    return false;
                }
                else {
                    throw error;
                }
            }
        }
        /// <summary>
        /// This method writes the value to the BIRST control register of the given type.
        /// </summary>
        /// <param name="card">Instance of the card.</param>
        /// <param name="value">Control register</param>
        /// <typeparam name="TRegister">Value of the control register </typeparam>
        public static void SetBirstControlRegister<TRegister>(this PiplxCard card, TRegister value) {
            // The register is picked by simple type name; any other type throws PiplxException
            // before anything is written.
            switch(typeof(TRegister).Name) {
                case "BirstControls1":
                    BirstUtils.BirstSetControls(card, BirstControlRegister.Register1, (UInt32)(BirstControls1)(Object)value);
                    break;
                case "BirstControls2":
                    BirstUtils.BirstSetControls(card, BirstControlRegister.Register2, (UInt32)(BirstControls2)(Object)value);
                    break;
                default:
                    throw new PiplxException("Invalid BIRST control register!");
            }
        }
        /// <summary>
        /// Internal enumeration of the BIRST capabilities register items.
        /// </summary>
        internal enum BirstCapabilitiesItem {
            /// <summary>Capabilities parameter</summary>
            Capabilities,
            /// <summary>ReferenceResistance parameter</summary>
            ReferenceResistance,
            /// <summary>Topology parameter</summary>
            Topology
        };
    }
    #endregion
    #endregion
}
