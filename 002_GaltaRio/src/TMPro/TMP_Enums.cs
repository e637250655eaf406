using UnityEngine;
using System;


namespace TMPro
{
    /// <summary>
    /// Serializable so Unity can store both typefaces in assets and show them in the inspector.
    /// </summary>
    [Serializable]
    /// <summary>
    /// Struct which contains both regular and italic font weight information.
    /// </summary>
    public struct TMP_FontWeights
    {
        public TMP_FontAsset regularTypeface;
        public TMP_FontAsset italicTypeface;
    }


    /// <summary>
    /// Structure which to store information about each characters.
    /// </summary>
    public struct TMP_PageInfo
    {
        /// <summary>
        /// Character range and vertical metrics of one page of text.
        /// </summary>
        public int firstCharacterIndex;
        public int lastCharacterIndex;

        public float ascender;
        public float baseLine;
        public float descender;
    }


    public struct TMP_SpriteInfo
    {
        public int spriteIndex;      // Index of the sprite
        public int characterIndex;   // Index of the character this sprite was emitted from
        public int vertexIndex;         // Vertex index of this sprite
    }


    // Enumeration to track character type
    public enum TMP_TextElementType { Character, Sprite };

    /// <summary>
    /// Specifies if the caret is before or after the character.
    /// </summary>
    public enum CaretPosition { None, Left, Right }


    /// <summary>
    /// Unit in which a numeric tag value is measured.
    /// </summary>
    public enum TagUnits { Pixels, FontUnits, Percentage }


    /// <summary>
    /// Values are powers of two, so they can be combined as bit flags; None is zero.
    /// </summary>
    public enum TagType
    {
        None = 0x0,
        NumericalValue = 0x1,
        StringValue = 0x2,
        ColorValue = 0x4
    }


    public enum TextRenderFlags
    {
        /// <summary>
        /// DontRender is zero and Render sets every bit of the low byte.
        /// </summary>
        DontRender = 0x0,
        Render = 0xFF
    }


    public enum MaskingTypes
    {
        /// <summary>
        /// Explicit values keep stored settings stable if members are reordered.
        /// </summary>
        MaskOff = 0,
        MaskHard = 1,
        MaskSoft = 2
    }


    public enum MaskingOffsetMode
    {
        Percentage,
        Pixel
    }


    public enum TextureMappingOptions
    {
        Character,
        Line,
        Paragraph,
        MatchAspect
    }


    public enum Compute_DistanceTransform_EventTypes
    {
        Processing,
        Completed
    }


    public interface ITextElement
    {
        UnityEngine.Material sharedMaterial { get; }
        /// <summary>
        /// Same signature as Unity's ICanvasElement.Rebuild, taking the canvas update stage.
        /// </summary>
        void Rebuild(UnityEngine.UI.CanvasUpdate update);

        /// <summary>
        /// Matches the UnityEngine.Object method of the same name, so any Unity component already
        /// satisfies it.
        /// </summary>
        int GetInstanceID();
    }


    /// <summary>
    /// Overflow modes.
    /// </summary>
    public enum TextOverflowModes
    {
        /// <summary>
        /// Display the Overflow character, provided the user has provided one.
        /// </summary>
        Overflow = 0,

        /// <summary>
        /// Replace the last 3 characters of the visible text with ellipses.
        /// </summary>
        Ellipsis = 1,

        /// <summary>
        /// Use the RectMask for masking off the text.
        /// </summary>
        Masking = 2,

        /// <summary>
        /// Truncate so all visible text is within the bounds of the RectTransform.
        /// </summary>
        Truncate = 3,

        /// <summary>
        /// If the lines of text overflow the container, hide the text by making the font size zero.
        /// </summary>
        ScrollRect = 4,

        /// <summary>
        /// Show each page of text at a time.
        /// </summary>
        Page = 5
    }


    // Position, length and hash of a tag in the rich text
    public struct TagAttribute
    {
        /// <summary>
        /// startIndex and length locate the tag in the source text; hashCode lets tags be compared
        /// without string comparison.
        /// </summary>
        public int startIndex;
        public int length;
        public int hashCode;
    }


    // Name and value information of a rich text tag attribute
    public struct XML_TagAttribute
    {
        /// <summary>
        /// Names and values are kept as hash codes plus positions into the source text, so no
        /// substring needs storing.
        /// </summary>
        public int nameHashCode;
        public TagType valueType;
        public int valueStartIndex;
        public int valueDecimalIndex;
        public int valueLength;
        public int valueHashCode;
    }
}
