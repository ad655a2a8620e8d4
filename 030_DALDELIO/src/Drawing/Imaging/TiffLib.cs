using System;
using System.Collections;
using System.Drawing.Imaging;
using DALDELIO.Tools.CodeDomain;

namespace DALDELIO.Drawing.Imaging
{
	/// <summary>
	/// Provides helper methods for manipulating
	/// Exif and TIFF information in bitmaps.  On a
	/// Windows XP m achine, only a small subset of
	/// the available tags in the Exif and the TIFF
	/// specifications are available for manipulation.
	/// </summary>
	public class TiffLib {
		/// <summary>
		/// Array of supported Exif and TIFF fields.
		/// </summary>
		static readonly TiffTag[] SupportedTags =
		{
			// from: TiffTags
			new DALDELIO.Drawing.Imaging.TiffTags.TiffTagCompression(),
			// from: TiffTags
			new DALDELIO.Drawing.Imaging.TiffTags.ExifTagOrientation(),
			// from: TiffTags
			new DALDELIO.Drawing.Imaging.TiffTags.ExifTagXResolution(),
			// from: TiffTags
			new DALDELIO.Drawing.Imaging.TiffTags.ExifTagYResolution(),
			// from: TiffTags
			new DALDELIO.Drawing.Imaging.TiffTags.TiffTagResolutionUnit(),
			// from: TiffTags
			new DALDELIO.Drawing.Imaging.TiffTags.TiffTagThumbnailCompression(),
			// from: TiffTags
			new DALDELIO.Drawing.Imaging.TiffTags.TiffTagThumbnailXResolution(),
			// from: TiffTags
			new DALDELIO.Drawing.Imaging.TiffTags.TiffTagThumbnailYResolution(),
			// from: TiffTags
			new DALDELIO.Drawing.Imaging.TiffTags.TiffTagThumbnailResolutionUnit(),
			// from: TiffTags
			new DALDELIO.Drawing.Imaging.TiffTags.ExifTagExposureTime(),
			// from: TiffTags
			new DALDELIO.Drawing.Imaging.TiffTags.ExifTagFNumber(),
			// from: TiffTags
			new DALDELIO.Drawing.Imaging.TiffTags.ExifTagExposureProgram(),
			// from: TiffTags
			new DALDELIO.Drawing.Imaging.TiffTags.ExifTagVersion(),
			// from: TiffTags
			new DALDELIO.Drawing.Imaging.TiffTags.ExifTagComponentConfiguration(),
			// from: TiffTags
			new DALDELIO.Drawing.Imaging.TiffTags.ExifTagCompressionRatio(),
			// from: TiffTags
			new DALDELIO.Drawing.Imaging.TiffTags.ExifTagAperture(),
			// from: TiffTags
			new DALDELIO.Drawing.Imaging.TiffTags.ExifTagExposureCompensation(),
			// from: TiffTags
			new DALDELIO.Drawing.Imaging.TiffTags.ExifTagMaxAperture(),
			// from: TiffTags
			new DALDELIO.Drawing.Imaging.TiffTags.ExifTagSubjectDistance(),
			// from: TiffTags
			new DALDELIO.Drawing.Imaging.TiffTags.ExifTagMeteringMode(),
			// from: TiffTags
			new DALDELIO.Drawing.Imaging.TiffTags.ExifTagLightSource(),
			// from: TiffTags
			new DALDELIO.Drawing.Imaging.TiffTags.ExifTagFlash(),
			// from: TiffTags
			new DALDELIO.Drawing.Imaging.TiffTags.ExifTagFocalLength(),
			// from: TiffTags
			new DALDELIO.Drawing.Imaging.TiffTags.ExifTagFlashPixVersion(),
			// from: TiffTags
			new DALDELIO.Drawing.Imaging.TiffTags.ExifTagColorSpace(),
			// from: TiffTags
			new DALDELIO.Drawing.Imaging.TiffTags.ExifTagFileSource(),
			// from: TiffTag
			new TiffTag(0, "GpsVer"),
			// from: TiffTag
			new TiffTag(1, "GpsLatitudeRef"),
			// from: TiffTag
			new TiffTag(2, "GpsLatitude"),
			// from: TiffTag
			new TiffTag(3, "GpsLongitudeRef"),
			// from: TiffTag
			new TiffTag(4, "GpsLongitude"),
			// from: TiffTag
			new TiffTag(5, "GpsAltitudeRef"),
			// from: TiffTag
			new TiffTag(6, "GpsAltitude"),
			// from: TiffTag
			new TiffTag(7, "GpsGpsTime"),
			// from: TiffTag
			new TiffTag(8, "GpsGpsSatellites"),
			// from: TiffTag
			new TiffTag(9, "GpsGpsStatus"),
			// from: TiffTag
			new TiffTag(10, "GpsGpsMeasureMode"),
			// from: TiffTag
			new TiffTag(11, "GpsGpsDop"),
			// from: TiffTag
			new TiffTag(12, "GpsSpeedRef"),
			// from: TiffTag
			new TiffTag(13, "GpsSpeed"),
			// from: TiffTag
			new TiffTag(14, "GpsTrackRef"),
			// from: TiffTag
			new TiffTag(15, "GpsTrack"),
			// from: TiffTag
			new TiffTag(16, "GpsImgDirRef"),
			// from: TiffTag
			new TiffTag(17, "GpsImgDir"),
			// from: TiffTag
			new TiffTag(18, "GpsMapDatum"),
			// from: TiffTag
			new TiffTag(19, "GpsDestLatRef"),
			// from: TiffTag
			new TiffTag(20, "GpsDestLat"),
			// from: TiffTag
			new TiffTag(21, "GpsDestLongRef"),
			// from: TiffTag
			new TiffTag(22, "GpsDestLong"),
			// from: TiffTag
			new TiffTag(23, "GpsDestBearRef"),
			// from: TiffTag
			new TiffTag(24, "GpsDestBear"),
			// from: TiffTag
			new TiffTag(25, "GpsDestDistRef"),
			// from: TiffTag
			new TiffTag(26, "GpsDestDist"),
			// from: TiffTag
			new TiffTag(254, "NewSubfileType"),
			// from: TiffTag
			new TiffTag(255, "SubfileType"),
			// from: TiffTag
			new TiffTag(256, "ImageWidth"),
			// from: TiffTag
			new TiffTag(257, "ImageHeight"),
			// from: TiffTag
			new TiffTag(258, "BitsPerSample"),
			// from: TiffTag
			new TiffTag(262, "PhotometricInterpretation"),
			// from: TiffTag
			new TiffTag(263, "ThreshHolding"),
			// from: TiffTag
			new TiffTag(264, "CellWidth"),
			// from: TiffTag
			new TiffTag(265, "CellHeight"),
			// from: TiffTag
			new TiffTag(266, "FillOrder"),
			// from: TiffTag
			new TiffTag(269, "DocumentName"),
			// from: TiffTag
			new TiffTag(270, "ImageDescription"),
			// from: TiffTag
			new TiffTag(271, "EquipMake"),
			// from: TiffTag
			new TiffTag(272, "EquipModel"),
			// from: TiffTag
			new TiffTag(273, "StripOffsets"),
			// from: TiffTag
			new TiffTag(277, "SamplesPerPixel"),
			// from: TiffTag
			new TiffTag(278, "RowsPerStrip"),
			// from: TiffTag
			new TiffTag(279, "StripBytesCount"),
			// from: TiffTag
			new TiffTag(280, "MinSampleValue"),
			// from: TiffTag
			new TiffTag(281, "MaxSampleValue"),
			// from: TiffTag
			new TiffTag(284, "PlanarConfiguration"),
			// from: TiffTag
			new TiffTag(285, "PageName"),
			// from: TiffTag
			new TiffTag(286, "XPosition"),
			// from: TiffTag
			new TiffTag(287, "YPosition"),
			// from: TiffTag
			new TiffTag(288, "FreeOffset"),
			// from: TiffTag
			new TiffTag(289, "FreeByteCounts"),
			// from: TiffTag
			new TiffTag(290, "GrayResponseUnit"),
			// from: TiffTag
			new TiffTag(291, "GrayResponseCurve"),
			// from: TiffTag
			new TiffTag(292, "T4Option"),
			// from: TiffTag
			new TiffTag(293, "T6Option"),
			// from: TiffTag
			new TiffTag(297, "PageNumber"),
			// from: TiffTag
			new TiffTag(301, "TransferFunction"),
			// from: TiffTag
			new TiffTag(305, "Software"),
			// from: TiffTag
			new TiffTag(306, "DateTime"),
			// from: TiffTag
			new TiffTag(315, "Artist"),
			// from: TiffTag
			new TiffTag(316, "HostComputer"),
			// from: TiffTag
			new TiffTag(317, "Predictor"),
			// from: TiffTag
			new TiffTag(318, "WhitePoint"),
			// from: TiffTag
			new TiffTag(319, "PrimaryChromaticities"),
			// from: TiffTag
			new TiffTag(320, "ColorMap"),
			// from: TiffTag
			new TiffTag(321, "HalftoneHints"),
			// from: TiffTag
			new TiffTag(322, "TileWidth"),
			// from: TiffTag
			new TiffTag(323, "TileLength"),
			// from: TiffTag
			new TiffTag(324, "TileOffset"),
			// from: TiffTag
			new TiffTag(325, "TileByteCounts"),
			// from: TiffTag
			new TiffTag(330, "SubIFDs"),
			// from: TiffTag
			new TiffTag(332, "InkSet"),
			// from: TiffTag
			new TiffTag(333, "InkNames"),
			// from: TiffTag
			new TiffTag(334, "NumberOfInks"),
			// from: TiffTag
			new TiffTag(336, "DotRange"),
			// from: TiffTag
			new TiffTag(337, "TargetPrinter"),
			// from: TiffTag
			new TiffTag(338, "ExtraSamples"),
			// from: TiffTag
			new TiffTag(339, "SampleFormat"),
			// from: TiffTag
			new TiffTag(340, "SMinSampleValue"),
			// from: TiffTag
			new TiffTag(341, "SMaxSampleValue"),
			// from: TiffTag
			new TiffTag(342, "TransferRange"),
			// from: TiffTag
			new TiffTag(347, "JpegTables"),
			// from: TiffTag
			new TiffTag(512, "JpegProc"),
			// from: TiffTag
			new TiffTag(513, "JpegIFOffset"),
			// from: TiffTag
			new TiffTag(514, "JpegIFByteCount"),
			// from: TiffTag
			new TiffTag(515, "JpegRestartInterval"),
			// from: TiffTag
			new TiffTag(517, "JpegLosslessPredictors"),
			// from: TiffTag
			new TiffTag(518, "JpegPointTransforms"),
			// from: TiffTag
			new TiffTag(519, "JpegQTables"),
			// from: TiffTag
			new TiffTag(520, "JpegDCTables"),
			// from: TiffTag
			new TiffTag(521, "JpegACTables"),
			// from: TiffTag
			new TiffTag(529, "YCbCrCoefficients"),
			// from: TiffTag
			new TiffTag(530, "YCbCrSubSampling"),
			// from: TiffTag
			new TiffTag(531, "YCbCrPositioning"),
			// from: TiffTag
			new TiffTag(532, "ReferenceBlackWhite"),
			// from: TiffTag
			new TiffTag(769, "Gamma"),
			// from: TiffTag
			new TiffTag(770, "ICCProfileDescriptor"),
			// from: TiffTag
			new TiffTag(771, "SRGBRenderingIntent"),
			// from: TiffTag
			new TiffTag(800, "ImageTitle"),
			// from: TiffTag
			new TiffTag(20481, "ResolutionXUnit"),
			// from: TiffTag
			new TiffTag(20482, "ResolutionYUnit"),
			// from: TiffTag
			new TiffTag(20483, "ResolutionXLengthUnit"),
			// from: TiffTag
			new TiffTag(20484, "ResolutionYLengthUnit"),
			// from: TiffTag
			new TiffTag(20485, "PrintFlags"),
			// from: TiffTag
			new TiffTag(20486, "PrintFlagsVersion"),
			// from: TiffTag
			new TiffTag(20487, "PrintFlagsCrop"),
			// from: TiffTag
			new TiffTag(20488, "PrintFlagsBleedWidth"),
			// from: TiffTag
			new TiffTag(20489, "PrintFlagsBleedWidthScale"),
			// from: TiffTag
			new TiffTag(20490, "HalftoneLPI"),
			// from: TiffTag
			new TiffTag(20491, "HalftoneLPIUnit"),
			// from: TiffTag
			new TiffTag(20492, "HalftoneDegree"),
			// from: TiffTag
			new TiffTag(20493, "HalftoneShape"),
			// from: TiffTag
			new TiffTag(20494, "HalftoneMisc"),
			// from: TiffTag
			new TiffTag(20495, "HalftoneScreen"),
			// from: TiffTag
			new TiffTag(20496, "JPEGQuality"),
			// from: TiffTag
			new TiffTag(20497, "GridSize"),
			// from: TiffTag
			new TiffTag(20498, "ThumbnailFormat"),
			// from: TiffTag
			new TiffTag(20499, "ThumbnailWidth"),
			// from: TiffTag
			new TiffTag(20500, "ThumbnailHeight"),
			// from: TiffTag
			new TiffTag(20501, "ThumbnailColorDepth"),
			// from: TiffTag
			new TiffTag(20502, "ThumbnailPlanes"),
			// from: TiffTag
			new TiffTag(20503, "ThumbnailRawBytes"),
			// from: TiffTag
			new TiffTag(20504, "ThumbnailSize"),
			// from: TiffTag
			new TiffTag(20505, "ThumbnailCompressedSize"),
			// from: TiffTag
			new TiffTag(20506, "ColorTransferFunction"),
			// from: TiffTag
			new TiffTag(20507, "ThumbnailData"),
			// from: TiffTag
			new TiffTag(20512, "ThumbnailImageWidth"),
			// from: TiffTag
			new TiffTag(20513, "ThumbnailImageHeight"),
			// from: TiffTag
			new TiffTag(20514, "ThumbnailBitsPerSample"),
			// from: TiffTag
			new TiffTag(20516, "ThumbnailPhotometricInterp"),
			// from: TiffTag
			new TiffTag(20517, "ThumbnailImageDescription"),
			// from: TiffTag
			new TiffTag(20518, "ThumbnailEquipMake"),
			// from: TiffTag
			new TiffTag(20519, "ThumbnailEquipModel"),
			// from: TiffTag
			new TiffTag(20520, "ThumbnailStripOffsets"),
			// from: TiffTag
			new TiffTag(20521, "ThumbnailOrientation"),
			// from: TiffTag
			new TiffTag(20522, "ThumbnailSamplesPerPixel"),
			// from: TiffTag
			new TiffTag(20523, "ThumbnailRowsPerStrip"),
			// from: TiffTag
			new TiffTag(20524, "ThumbnailStripBytesCount"),
			// from: TiffTag
			new TiffTag(20527, "ThumbnailPlanarConfig"),
			// from: TiffTag
			new TiffTag(20529, "ThumbnailTransferFunction"),
			// from: TiffTag
			new TiffTag(20530, "ThumbnailSoftwareUsed"),
			// from: TiffTag
			new TiffTag(20531, "ThumbnailDateTime"),
			// from: TiffTag
			new TiffTag(20532, "ThumbnailArtist"),
			// from: TiffTag
			new TiffTag(20533, "ThumbnailWhitePoint"),
			// from: TiffTag
			new TiffTag(20534, "ThumbnailPrimaryChromaticities"),
			// from: TiffTag
			new TiffTag(20535, "ThumbnailYCbCrCoefficients"),
			// from: TiffTag
			new TiffTag(20536, "ThumbnailYCbCrSubsampling"),
			// from: TiffTag
			new TiffTag(20537, "ThumbnailYCbCrPositioning"),
			// from: TiffTag
			new TiffTag(20538, "ThumbnailRefBlackWhite"),
			// from: TiffTag
			new TiffTag(20539, "ThumbnailCopyRight"),
			// from: TiffTag
			new TiffTag(20624, "LuminanceTable"),
			// from: TiffTag
			new TiffTag(20625, "ChrominanceTable"),
			// from: TiffTag
			new TiffTag(20736, "FrameDelay"),
			// from: TiffTag
			new TiffTag(20737, "LoopCount"),
			// from: TiffTag
			new TiffTag(20752, "PixelUnit"),
			// from: TiffTag
			new TiffTag(20753, "PixelPerUnitX"),
			// from: TiffTag
			new TiffTag(20754, "PixelPerUnitY"),
			// from: TiffTag
			new TiffTag(20755, "PaletteHistogram"),
			// from: TiffTag
			new TiffTag(33421, "CFARepeatPatternDim"),
			// from: TiffTag
			new TiffTag(33422, "CFAPattern"),
			// from: TiffTag
			new TiffTag(33423, "BatteryLevel"),
			// from: TiffTag
			new TiffTag(33432, "Copyright"),
			// from: TiffTag
			new TiffTag(33723, "IPTC/NAA"),
			// from: TiffTag
			new TiffTag(34665, "ExifIFD"),
			// from: TiffTag
			new TiffTag(34675, "InterColorProfile"),
			// from: TiffTag
			new TiffTag(34852, "ExifSpectralSensitivity"),
			// from: TiffTag
			new TiffTag(34853, "GpsInfo"),
			// from: TiffTag
			new TiffTag(34855, "ExifISOSpeedRatings"),
			// from: TiffTag
			new TiffTag(34856, "ExifOECF"),
			// from: TiffTag
			new TiffTag(34858, "TimeZoneOffset"),
			// from: TiffTag
			new TiffTag(34859, "SelfTimerMode"),
			// from: TiffTag
			new TiffTag(36867, "ExifDateTimeOriginal"),
			// from: TiffTag
			new TiffTag(36868, "ExifDateTimeDigitized"),
			// from: TiffTag
			new TiffTag(37377, "ExifShutterSpeed"),
			// from: TiffTag
			new TiffTag(37379, "ExifBrightness"),
			// from: TiffTag
			new TiffTag(37387, "FlashEnergy"),
			// from: TiffTag
			new TiffTag(37388, "SpacialFrequencyResponse"),
			// from: TiffTag
			new TiffTag(37389, "Noise"),
			// from: TiffTag
			new TiffTag(37389, "Noise"),
			// from: TiffTag
			new TiffTag(37393, "ImageNumber"),
			// from: TiffTag
			new TiffTag(37394, "SecurityClassification"),
			// from: TiffTag
			new TiffTag(37395, "ImageHistory"),
			// from: TiffTag
			new TiffTag(37396, "SubjectLocation"),
			// from: TiffTag
			new TiffTag(37397, "ExposureIndex"),
			// from: TiffTag
			new TiffTag(37398, "TIFF/EPStandardID"),
			// from: TiffTag
			new TiffTag(37510, "ExifUserComment"),
			// from: TiffTag
			new TiffTag(37520, "ExifSubSecTime"),
			// from: TiffTag
			new TiffTag(37521, "ExifSubSecTimeOriginal"),
			// from: TiffTag
			new TiffTag(37522, "ExifSubSecTimeDigitized"),
			// from: TiffTag
			new TiffTag(40091, "FileExplorerTitle"),
			// from: TiffTag
			new TiffTag(40092, "FileExplorerComments"),
			// from: TiffTag
			new TiffTag(40094, "FileExplorerKeywords"),
			// from: TiffTag
			new TiffTag(40095, "FileExplorerSubject"),
			// from: TiffTag
			new TiffTag(40962, "Image width"),
			// from: TiffTag
			new TiffTag(40963, "Image height"),
			// from: TiffTag
			new TiffTag(40964, "ExifRelatedSoundFile"),
			// from: TiffTag
			new TiffTag(40965, "ExifInteroperabilityOffset"),
			// from: TiffTag
			new TiffTag(41483, "ExifFlashEnergy"),
			// from: TiffTag
			new TiffTag(41484, "ExifSpatialFR"),
			// from: TiffTag
			new TiffTag(41486, "ExifFocalPlaneXResolution"),
			// from: TiffTag
			new TiffTag(41487, "ExifFocalPlaneYResolution"),
			// from: TiffTag
			new TiffTag(41488, "ExifFocalResolutionUnit"),
			// from: TiffTag
			new TiffTag(41492, "ExifSubjectLoc"),
			// from: TiffTag
			new TiffTag(41493, "ExifExposureIndex"),
			// from: TiffTag
			new TiffTag(41495, "ExifSensingMethod"),
			// from: TiffTag
			new TiffTag(41729, "ExifSceneType"),
			// from: TiffTag
			new TiffTag(41730, "ExifCfaPattern")
		};

		/// <summary>
		/// Parses the metadata from the image and
		/// returns the known tags in a collection
		/// </summary>
		/// <param name="fname">The image's file name.</param>
		/// <param name="props">PropertyItems from
		/// a System.Drawing.Image.</param>
		public static ArrayList ParseMetadata(string fname, PropertyItem[] props) {
			// Collects one parsed tag per matching property item, in the order the items appear in
			// props. A property whose id is not in SupportedTags is dropped silently, so adding a
			// field here means adding an entry to that array. An empty props array yields an empty
			// list, while a null one throws at the foreach.
			ArrayList parsedTags = new ArrayList();
			TiffTag tag;
			// Items are matched against the table by Id alone, and the table's order decides which
			// entry wins when an id is listed twice. The break below keeps the first match, so the
			// repeated "Noise" entry at 37389 never produces a second tag.
			foreach(PropertyItem item in props) {
				foreach(TiffTag t in SupportedTags) {
					if(t.Id == item.Id) {
						// Clone builds a fresh instance of the matching class and parses the raw
						// bytes into it. The shared table entry itself is never given a value,
						// which keeps SupportedTags free of data from earlier images.
						tag = t.Clone(item.Type, item.Value);
						parsedTags.Add(tag);
						break;
					}
				}
			}
			// Parse Camera Maker Notes if they exist.
			foreach(PropertyItem item in props) {
				if(item.Id == TiffTag.TAG_MAKER_NOTE) {
					// The note's own id (37500) is not in SupportedTags, so the note never appears
					// in the list as a tag of its own. Only what the camera-specific reader adds
					// to parsedTags is kept.
					ParseMakerNode(fname, parsedTags, item.Value);
				}
			}
			return parsedTags;
		}

		/// <summary>
		/// The private constructor means the class is never instantiated; all of its members are
		/// static.
		/// </summary>
		private TiffLib() {
		}

		/// <summary>
		/// Attempts to parse camera-specific Maker Notes.
		/// </summary>
		/// <param name="tags"></param>
		/// <param name="data"></param>
		private static void ParseMakerNode(string fname, ArrayList tags, byte[] data) {
			// Only the first tag whose Id is TAG_MAKE is looked at, since every path below
			// returns. If parsedTags holds no make tag, the loop ends and nothing is done.
			foreach(TiffTag tag in tags) {
				if(tag.Id != TiffTag.TAG_MAKE) {
					continue;
				}
				// A make tag without a parsed value gives no way to choose a reader, so the maker
				// note is skipped.
				if(tag.Value == null) {
					return;
				}
				// The upper-casing makes the match case-insensitive, but it is otherwise exact.
				// Trailing text or padding in the make string, for example "CASIO COMPUTER", does
				// not match.
				string maker = tag.Value.ToString().ToUpperInvariant();
				CameraMakerNoteParser p = null;
				// At present only one maker string selects a parser, and any other make leaves p
				// null. To support another camera, add its parser here.
				if(maker.Equals("CASIO")) {
					p = new CasioCameraMakerNoteParser();
				}
				if(p != null) {
					// The parser receives the same list that ParseMetadata returns, so whatever it
					// adds to tags is returned to the caller.
					p.Parse(fname, tags, data);
				}
				return;
			}
		}
	}
}
