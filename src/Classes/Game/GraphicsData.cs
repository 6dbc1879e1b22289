namespace garviNo.Classes.Game
{
    #region using directives

    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Xml.Serialization;
    using garviNo.Classes.Assets;
    using garviNo.Helpers;

    #endregion

    /// <summary>
    /// Contains all graphics definitions read from the graphics.xml file.
    /// </summary>
    [Serializable]
    [XmlRoot("graphics")]
    public class GraphicsData
    {
        #region Public methods

        /// <summary>
        /// Gets the first <see cref="GraphicsData.Images.ImageData"/> with the specified name.
        /// </summary>
        /// <param name="name">Image name to find.</param>
        /// <returns>Returns the first <see cref="GraphicsData.Images.ImageData"/> found with the
        /// specified name.</returns>
        public Images.ImageData GetImage(string name)
        {
            // Matches names case-insensitively and returns null when no image has the name; a null
            // name or an entry without a name throws on ToLower.
            return MainImages.ImageList.FirstOrDefault(
                i => (i.Name.ToLower().Equals(name.ToLower())));
        }

        /// <summary>
        /// Looks up a resource by name with the same case-insensitive rule as GetImage, returning
        /// null when nothing matches.
        /// </summary>
        public Resources.ResourceData GetResourceByName(string name)
        {
            return MainResources.ResourceList.FirstOrDefault(
                r => (r.Name.ToLower().Equals(name.ToLower())));
        }

        #endregion

        #region Public members

        /// <summary>
        /// Gets or sets the main images of the game.
        /// </summary>
        [XmlElement("images")]
        public Images MainImages = new Images();

        /// <summary>
        /// Gets or sets the main resources of the game graphics.
        /// </summary>
        [XmlElement("resources")]
        public Resources MainResources = new Resources();

        /// <summary>
        /// Gets or sets the main players graphic resorces.
        /// </summary>
        [XmlElement("players")]
        public Players MainPlayers = new Players();

        #endregion

        #region Definitions

        /// <summary>
        /// Holds every image element of graphics.xml; GamePlayData.Initialize looks entries up by
        /// name.
        /// </summary>
        public class Images
        {
            /// <summary>
            /// Gets or sets a list of images to be used in the game.
            /// </summary>
            [XmlElement("image")]
            public List<ImageData> ImageList = new List<ImageData>();

            /// <summary>
            /// One source image; ImageSize is the size of a single cell when the file is a sprite
            /// sheet.
            /// </summary>
            public class ImageData
            {
                /// <summary>
                /// Source file of the image.
                /// </summary>
                [XmlAttribute("src")]
                public string Source { get; set; }

                /// <summary>
                /// Name of the image.
                /// </summary>
                [XmlAttribute("name")]
                public string Name { get; set; }

                /// <summary>
                /// Key (transparent) color of the image.
                /// </summary>
                [XmlAttribute("key")]
                public string KeyString
                {
                    get
                    {
                        // Color.Empty writes null, so the serializer leaves the key attribute out;
                        // when the attribute is missing the setter never runs and Key stays
                        // Color.Empty.
                        return (Key.Equals(System.Drawing.Color.Empty) ?
                            null : ColorTranslator.ToHtml(Key));
                    }

                    set
                    {
                        // ColorTranslator.FromHtml takes an HTML colour such as "#FF00FF" or a
                        // known colour name.
                        Key = ColorTranslator.FromHtml(value);
                    }
                }

                /// <summary>
                /// Image size of each image, used for multi-image graphics.
                /// </summary>
                [XmlAttribute("size")]
                public string SizeString
                {
                    get
                    {
                        // Size.Empty writes null, so the size attribute is omitted; a missing
                        // attribute reloads as Size.Empty.
                        return ImageSize.Equals(System.Drawing.Size.Empty) ?
                            null : XmlFormatting.WriteSizeFormat(ImageSize);
                    }

                    set
                    {
                        ImageSize = XmlFormatting.ParseSizeFormat(value);
                    }
                }

                /// <summary>
                /// Image size of each image, used for multi-image graphics.
                /// </summary>
                [XmlIgnore]
                public Size ImageSize { get; set; }

                /// <summary>
                /// Key (transparent) color of the image.
                /// </summary>
                [XmlIgnore]
                public System.Drawing.Color Key { get; set; }

                /// <summary>
                /// Number of rows of images of a multi-image graphic.
                /// </summary>
                [XmlAttribute("lines")]
                public int Lines { get; set; }

                /// <summary>
                /// Number of images on each row of a multi-image graphic.
                /// </summary>
                [XmlAttribute("imagesPerLine")]
                public int ImagesPerLine { get; set; }
            }
        }

        /// <summary>
        /// Each element maps to its own Offsets list, so cards, texts, chips, bets, insurance and
        /// highlights are positioned independently.
        /// </summary>
        public class Players
        {
            /// <summary>
            /// Gets or sets the offsets of the cards of all players.
            /// </summary>
            [XmlElement("card")]
            public Offsets CardOffsets = new Offsets();

            /// <summary>
            /// Gets or sets the offsets of the texts of all players.
            /// </summary>
            [XmlElement("text")]
            public Offsets TextOffsets = new Offsets();

            /// <summary>
            /// Gets or sets the offsets of the money chips of all players.
            /// </summary>
            [XmlElement("money")]
            public Offsets MoneyOffsets = new Offsets();


            [XmlElement("bet")]
            public Offsets BetOffsets = new Offsets();

            [XmlElement("insurance")]
            public Offsets InsuranceOffsets = new Offsets();

            [XmlElement("highlight")]
            public Offsets HighlightOffsets = new Offsets();
        }

        /// <summary>
        /// Holds one entry per offset element, in document order.
        /// </summary>
        public class Offsets
        {
            [XmlElement("offset")]
            public List<OffsetData> OffsetList = new List<OffsetData>();

            /// <summary>
            /// Shared shape for every offset category; attributes a category does not use keep
            /// their default of zero or Point.Empty.
            /// </summary>
            public class OffsetData
            {
                /// <summary>
                /// Location of the text.
                /// </summary>
                [XmlAttribute("location")]
                public string LocationString
                {
                    get
                    {
                        // A location of (0,0) equals Point.Empty and is written as null. The
                        // attribute is then left out, and it reads back as (0,0).
                        return Location.Equals(System.Drawing.Point.Empty) ?
                            null : XmlFormatting.WritePointFormat(Location);
                    }

                    set
                    {
                        Location = XmlFormatting.ParsePointFormat(value);
                    }
                }

                /// <summary>
                /// Location of the text.
                /// </summary>
                [XmlIgnore]
                public System.Drawing.Point Location { get; set; }

                /// <summary>
                /// Size of text.
                /// </summary>
                [XmlAttribute("size")]
                public int Size { get; set; }

                /// <summary>
                /// Angle of text to be rendered.
                /// </summary>
                [XmlAttribute("angle")]
                public int Angle { get; set; }

                /// <summary>
                /// Location of the highlight border.
                /// </summary>
                [XmlAttribute("offset")]
                public string OffsetString
                {
                    get
                    {
                        // Same rule as LocationString: an offset of (0,0) is not written and
                        // reloads as (0,0).
                        return Offset.Equals(System.Drawing.Point.Empty) ?
                            null : XmlFormatting.WritePointFormat(Offset);
                    }

                    set
                    {
                        Offset = XmlFormatting.ParsePointFormat(value);
                    }
                }

                /// <summary>
                /// Location of the highlight border.
                /// </summary>
                [XmlIgnore]
                public System.Drawing.Point Offset { get; set; }
            }
        }

        public class Resources
        {
            /// <summary>
            /// Gets or sets a list of the available reources.
            /// </summary>
            [XmlElement("resource")]
            public List<ResourceData> ResourceList = new List<ResourceData>();

            /// <summary>
            /// Gets or sets the main card resources.
            /// </summary>
            [XmlElement("cards")]
            public Cards MainCards = new Cards();

            /// <summary>
            /// Gets or sets the main chip resources.
            /// </summary>
            [XmlElement("chips")]
            public Chips MainChips = new Chips();

            /// <summary>
            /// Master resource definition.
            /// </summary>
            public class ResourceData
            {
                /// <summary>
                /// Name of the resource.
                /// </summary>
                [XmlAttribute("name")]
                public string Name { get; set; }

                /// <summary>
                /// Gets or sets the location of the sprite image in the larger image.
                /// </summary>
                [XmlAttribute("imageArea")]
                public string ImageAreaString
                {
                    get
                    {
                        // Rectangle.Empty is omitted; the text form is set by XmlFormatting's
                        // rectangle format.
                        return ImageArea.Equals(Rectangle.Empty) ? 
                            null : XmlFormatting.WriteRectangleFormat(ImageArea);
                    }

                    set
                    {
                        ImageArea = XmlFormatting.ParseRectangleFormat(value);
                    }
                }

                /// <summary>
                /// Gets or sets the location of the sprite image in the larger image.
                /// </summary>
                [XmlIgnore]
                public Rectangle ImageArea { get; set; }
            }
        }

        /// <summary>
        /// Card graphics resources.
        /// </summary>
        public class Cards
        {
            /// <summary>
            /// Gets or sets a list of card graphics resources.
            /// </summary>
            [XmlElement("card")]
            public List<CardData> CardList = new List<CardData>();

            /// <summary>
            /// Definition of a <see cref="Classes.Assets.Suit"/>'s graphical properties.
            /// </summary>
            public class CardData
            {
                /// <summary>
                /// Gets or sets the suit of the image.
                /// Valid values are; 'hearts', 'spades', 'clubs', 'diamonds', 'card-back'.
                /// </summary>
                [XmlAttribute("suit")]
                public string Suit { get; set; }

                /// <summary>
                /// Location of the suit on the master cards image.
                /// </summary>
                [XmlAttribute("location")]
                public string LocationString
                {
                    get
                    {
                        // InitializeCards reads only Location.Y as the sheet row; X is not used,
                        // since columns come from the rank index.
                        return Location.Equals(System.Drawing.Point.Empty) ?
                            null : XmlFormatting.WritePointFormat(Location);
                    }

                    set
                    {
                        Location = XmlFormatting.ParsePointFormat(value);
                    }
                }


                /// <summary>
                /// Location of the suit on the master cards image.
                /// </summary>
                [XmlIgnore]
                public System.Drawing.Point Location { get; set; }
            }
        }

        /// <summary>
        /// Chip graphics resources.
        /// </summary>
        public class Chips
        {
            /// <summary>
            /// Gets or sets a list of chip graphics resources.
            /// </summary>
            [XmlElement("chip")]
            public List<ChipData> ChipList = new List<ChipData>();

            /// <summary>
            /// Entries are consumed in list order by InitializeChips, one per sheet cell, row by
            /// row.
            /// </summary>
            public class ChipData
            {
                /// <summary>
                /// Gets or sets the value of the chip.
                /// </summary>
                [XmlAttribute("value")]
                public int Value { get; set; }

                /// <summary>
                /// Location of the chip on the master chips image.
                /// </summary>
                [XmlAttribute("location")]
                public string LocationString
                {
                    get
                    {
                        // InitializeChips reads only Location.Y; the horizontal position comes
                        // from the cell index instead.
                        return Location.Equals(System.Drawing.Point.Empty) ?
                            null : XmlFormatting.WritePointFormat(Location);
                    }

                    set
                    {
                        Location = XmlFormatting.ParsePointFormat(value);
                    }
                }

                /// <summary>
                /// Location of the chip on the master chips image.
                /// </summary>
                [XmlIgnore]
                public System.Drawing.Point Location { get; set; }

                /// <summary>
                /// Y-axis drawing offset when the chip is stacked on a visible player area.
                /// </summary>
                [XmlAttribute("yOffset")]
                public int YOffset { get; set; }
            }
        }

        #endregion
    }
}
