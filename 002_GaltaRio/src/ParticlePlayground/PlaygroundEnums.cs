/*
 * Declares the settings enums for the particle system, plus two callback delegates: one is handed
 * a follower and the other an event particle. Every enum uses explicit values starting at zero.
 * Members with the same name often carry different numbers in different enums, so values must be
 * converted by name, not by casting the integer.
 */
namespace ParticlePlayground
{
    public enum BRUSHDETAILC
    {
        Perfect = 0,
        High = 1,
        Medium = 2,
        Low = 3,
    }

    public enum COLLISIONTYPEC
    {
        Physics3D = 0,
        Physics2D = 1,
    }

    public enum COLORMETHOD
    {
        Lifetime = 0,
        ParticleArray = 1,
    }

    public enum COLORSOURCEC
    {
        Source = 0,
        LifetimeColor = 1,
        LifetimeColors = 2,
    }

    public enum EVENTBROADCASTC
    {
        Target = 0,
        EventListeners = 1,
        Both = 2,
    }

    public enum EVENTINHERITANCEC
    {
        User = 0,
        Particle = 1,
        Source = 2,
    }

    public enum EVENTTYPEC
    {
        Birth = 0,
        Death = 1,
        Collision = 2,
        Time = 3,
    }

    public enum FrameType
    {
        Start = 0,
        Middle = 1,
        End = 2,
    }

    public enum INDIVIDUALTRANSITIONTYPEC
    {
        /// <summary>
        /// Inherit takes 0, which shifts the rest: Linear is 1 here but 0 in TRANSITIONTYPEC, and
        /// EaseOut is 3 here but 2 there.
        /// </summary>
        Inherit = 0,
        Linear = 1,
        EaseIn = 2,
        EaseOut = 3,
    }

    public enum LERPTYPEC
    {
        PositionColor = 0,
        Position = 1,
        Color = 2,
    }

    public enum MANIPULATORPROPERTYTRANSITIONC
    {
        None = 0,
        Lerp = 1,
        Linear = 2,
    }

    public enum MANIPULATORPROPERTYTYPEC
    {
        /// <summary>
        /// Eighteen members, from None = 0 to Math = 17. Attractor here is 7 and Repellent is 9,
        /// while MANIPULATORTYPEC uses 1 and 3 for the same names.
        /// </summary>
        None = 0,
        Color = 1,
        Velocity = 2,
        AdditiveVelocity = 3,
        Size = 4,
        Target = 5,
        Death = 6,
        Attractor = 7,
        Gravitational = 8,
        Repellent = 9,
        LifetimeColor = 10,
        Vortex = 11,
        MeshTarget = 12,
        SkinnedMeshTarget = 13,
        Turbulence = 14,
        StateTarget = 15,
        SplineTarget = 16,
        Math = 17,
    }

    public enum MANIPULATORSHAPEC
    {
        Sphere = 0,
        Box = 1,
        Infinite = 2,
    }

    public enum MANIPULATORTYPEC
    {
        None = 0,
        Attractor = 1,
        AttractorGravitational = 2,
        Repellent = 3,
        Property = 4,
        Combined = 5,
        Vortex = 6,
    }

    public enum MASKSORTINGC
    {
        /// <summary>
        /// Linear is 0 here but 1 in TARGETSORTINGC, where Scrambled takes 0; Reversed is 1 here
        /// and 2 there.
        /// </summary>
        Linear = 0,
        Reversed = 1,
        Scrambled = 2,
    }

    public enum MATHMANIPULATORCLAMP
    {
        None = 0,
        ClampInValue = 1,
        ClampOutValue = 2,
    }

    public enum MATHMANIPULATORPROPERTY
    {
        Size = 0,
        Rotation = 1,
        Velocity = 2,
        Position = 3,
    }

    public enum MATHMANIPULATORTYPE
    {
        Sin = 0,
        Cos = 1,
        Lerp = 2,
        Add = 3,
        Subtract = 4,
    }

    public enum MINMAXVECTOR3METHOD
    {
        Rectangular = 0,
        RectangularLinear = 1,
        Spherical = 2,
        SphericalLinear = 3,
    }

    public enum NEARESTNEIGHBORORIGINMETHOD
    {
        SourcePoint = 0,
        Vector3 = 1,
        Transform = 2,
    }

    public enum ONDONE
    {
        Inactivate = 0,
        Destroy = 1,
    }

    public enum OVERFLOWMODEC
    {
        SourceTransform = 0,
        World = 1,
        SourcePoint = 2,
    }

    /// <summary>
    /// Any void method taking one PlaygroundFollower fits this delegate, so several handlers can be
    /// combined onto one multicast delegate.
    /// </summary>
    public delegate void OnPlaygroundFollower(PlaygroundFollower follower);

    /// <summary>
    /// Same shape for event particles: a void method taking one PlaygroundEventParticle.
    /// </summary>
    public delegate void OnPlaygroundParticle(PlaygroundEventParticle particle);

    public enum PIXELMODEC
    {
        Bilinear = 0,
        Pixel32 = 1,
    }

    public enum SORTINGC
    {
        /// <summary>
        /// Scrambled is 0, so an unset sorting field reads as Scrambled rather than Linear, which
        /// sits at 3.
        /// </summary>
        Scrambled = 0,
        ScrambledLinear = 1,
        Burst = 2,
        Linear = 3,
        Reversed = 4,
        NearestNeighbor = 5,
        NearestNeighborReversed = 6,
        Custom = 7,
    }

    public enum SOURCEBIRTHMETHOD
    {
        BirthPositions = 0,
        ParticlePositions = 1,
    }

    public enum SOURCEC
    {
        /// <summary>
        /// State is 0, so a source left unset is State.
        /// </summary>
        State = 0,
        Transform = 1,
        WorldObject = 2,
        SkinnedWorldObject = 3,
        Script = 4,
        Paint = 5,
        Projection = 6,
        Spline = 7,
    }

    public enum SPLINETARGETMETHOD
    {
        SplineTime = 0,
        ParticleTime = 1,
    }

    public enum ScaleMethod
    {
        Local = 0,
        Lossy = 1,
    }

    public enum TARGETSORTINGC
    {
        Scrambled = 0,
        Linear = 1,
        Reversed = 2,
    }

    public enum TRANSITIONTYPEC
    {
        Linear = 0,
        EaseIn = 1,
        EaseOut = 2,
    }

    public enum TURBULENCETYPE
    {
        /// <summary>
        /// None is 0 and so is the unset value; Simplex is 1 and Perlin is 2.
        /// </summary>
        None = 0,
        Simplex = 1,
        Perlin = 2,
    }

    /// <summary>
    /// ThreadMethod, ThreadMethodComponent and ThreadMethodLocal share names but not numbers:
    /// OnePerSystem is 1 in the first two and 2 in ThreadMethodLocal, because Inherit holds 0
    /// there.
    /// </summary>
    public enum ThreadMethod
    {
        NoThreads = 0,
        OnePerSystem = 1,
        OneForAll = 2,
        Automatic = 3,
    }

    public enum ThreadMethodComponent
    {
        InsideParticleCalculation = 0,
        OnePerSystem = 1,
        OneForAll = 2,
    }

    public enum ThreadMethodLocal
    {
        /// <summary>
        /// Inherit at 0 makes inheriting the default for an unset local setting; NoThreads is 1
        /// here but 0 in ThreadMethod.
        /// </summary>
        Inherit = 0,
        NoThreads = 1,
        OnePerSystem = 2,
        OneForAll = 3,
    }

    public enum ThreadPoolMethod
    {
        ThreadPool = 0,
        PlaygroundPool = 1,
    }

    public enum TrackingMethod
    {
        ManipulatorId = 0,
        ParticleId = 1,
    }

    public enum TrailColorMode
    {
        Lifetime = 0,
        PointArray = 1,
    }

    public enum TrailRenderMode
    {
        Billboard = 0,
        Horizontal = 1,
        Vertical = 2,
        CustomRenderScale = 3,
    }

    public enum TrailUvMode
    {
        Lifetime = 0,
        PointArray = 1,
    }

    public enum VALUEMETHOD
    {
        /// <summary>
        /// Constant is 0, so a value method left unset is Constant.
        /// </summary>
        Constant = 0,
        RandomBetweenTwoValues = 1,
    }

    public enum VELOCITYBENDINGTYPEC
    {
        SourcePosition = 0,
        ParticleDeltaPosition = 1,
    }
}
