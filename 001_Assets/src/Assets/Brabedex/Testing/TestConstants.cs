/*
 * Holds fixed test inputs for the Brabedex tests: a relative path to a test image, an integer
 * limit of 100, and two clipboard payloads stored as text. Each payload is a session identifier, a
 * pipe character, and then a JSON document whose SessionId repeats that identifier. The JSON's
 * Data object has $type Items and carries the placed items, the symbol definitions they refer to
 * by name, and, in the second payload, a Media section. Every nested object names its kind with a
 * $type field such as Vector2, Color, Rectangle, Artboard, SymbolItem or Clipboard. The values are
 * read-only, so a test that needs a variant has to build its own string instead of changing these.
 */
using System;
using UnityEngine;

namespace Assets.Brabedex.Testing
{
    /// <summary>
    /// Static, so it can't be instantiated or inherited and only exposes values. Its readonly
    /// fields are set once, when the type is first used, before any test can read them.
    /// </summary>
    public static class TestConstants
    {
        /// <summary>
        /// A const, so the compiler copies this value into every call site, and changing it means
        /// rebuilding those callers. It is a relative path with a forward slash and no leading
        /// slash, so its meaning depends on the base folder the caller combines it with.
        /// </summary>
        public const string TestJpg = @"Test/testImage.jpg";
        /// <summary>
        /// Set to 100 once, when the type is initialised. Because it is static readonly and not
        /// const, callers read this field at run time instead of a copied literal.
        /// </summary>
        public static readonly int MaxUndoCount = 100;

        /// <summary>
        /// Clipboard text for pasting one instance of symbol a. The part before the pipe equals the
        /// JSON SessionId. The single SymbolItem is 44 by 44 at X 30, Y -62, with anchor (0, 1),
        /// SelectedArtboard -1 and ArtboardIndex 0. Its SymbolName a is the key into Symbols, whose
        /// entry holds one 44 by 44 Artboard containing a single filled Rectangle of the same size.
        /// SymbolSize, the item's Width and Height, and the symbol's ArtboardSize all agree at 44.
        /// MediaFile is null everywhere and there is no Media section, so no image resource is
        /// referenced.
        /// </summary>
        public static readonly string SymbolItem = @"444db1a3-6745-45e6-8b88-0f29b74b62d0|{
    ""SessionId"": ""444db1a3-6745-45e6-8b88-0f29b74b62d0"",
    ""Data"": {
        ""Items"": [
            {
                ""SymbolName"": ""a"",
                ""ArtboardIndex"": 0,
                ""Bindings"": [
                    {
                        ""Properties"": []
                    },
                    {
                        ""Properties"": []
                    }
                ],
                ""Actions"": {
                    ""Actions"": []
                },
                ""Children"": [],
                ""Name"": ""a"",
                ""PropertyValues"": {
                    ""SymbolChildrenOffset"": {
                        ""X"": 0.0,
                        ""Y"": 0.0,
                        ""$type"": ""Vector2""
                    },
                    ""SymbolSize"": {
                        ""X"": 44.0,
                        ""Y"": 44.0,
                        ""$type"": ""Vector2""
                    },
                    ""Color"": {
                        ""Value"": ""#00000000"",
                        ""$type"": ""Color""
                    },
                    ""SymbolName"": ""a"",
                    ""SelectedArtboard"": -1,
                    ""Width"": 44.0,
                    ""Height"": 44.0,
                    ""Anchor"": {
                        ""X"": 0.0,
                        ""Y"": 1.0,
                        ""$type"": ""Vector2""
                    },
                    ""X"": 30.0,
                    ""Y"": -62.0,
                    ""Horizontal"": ""Static"",
                    ""Vertical"": ""Static"",
                    ""Rotation"": 0.0,
                    ""IsProportionsLocked"": false,
                    ""Opacity"": 100.0,
                    ""IsLocked"": false,
                    ""MediaFile"": null,
                    ""IsMediaEnabled"": true
                },
                ""$type"": ""SymbolItem""
            }
        ],
        ""Symbols"": {
            ""a"": {
                ""Name"": ""a"",
                ""Artboards"": {
                    ""Actions"": {
                        ""Actions"": []
                    },
                    ""Children"": [
                        {
                            ""Actions"": {
                                ""Actions"": []
                            },
                            ""Children"": [
                                {
                                    ""Bindings"": [
                                        {
                                            ""Properties"": []
                                        },
                                        {
                                            ""Properties"": []
                                        }
                                    ],
                                    ""Actions"": {
                                        ""Actions"": []
                                    },
                                    ""Children"": [],
                                    ""Name"": ""Rectangle"",
                                    ""PropertyValues"": {
                                        ""Radius"": 0.0,
                                        ""IsStrokeEnabled"": false,
                                        ""StrokeWidth"": 1.0,
                                        ""StrokeColor"": {
                                            ""Value"": ""#000000ff"",
                                            ""$type"": ""Color""
                                        },
                                        ""Opacity"": 100.0,
                                        ""IsShadowEnabled"": false,
                                        ""ShadowX"": 5.0,
                                        ""ShadowY"": 5.0,
                                        ""ShadowBlur"": 5.0,
                                        ""ShadowColor"": {
                                            ""Value"": ""#000000ff"",
                                            ""$type"": ""Color""
                                        },
                                        ""Color"": {
                                            ""Value"": ""#8c6234ff"",
                                            ""$type"": ""Color""
                                        },
                                        ""MaskChildren"": false,
                                        ""MaskVisible"": true,
                                        ""Anchor"": {
                                            ""X"": 0.0,
                                            ""Y"": 1.0,
                                            ""$type"": ""Vector2""
                                        },
                                        ""X"": 0.0,
                                        ""Y"": 0.0,
                                        ""Width"": 44.0,
                                        ""Height"": 44.0,
                                        ""Horizontal"": ""Static"",
                                        ""Vertical"": ""Static"",
                                        ""Rotation"": 0.0,
                                        ""IsProportionsLocked"": false,
                                        ""IsLocked"": false,
                                        ""ChildrenOffsetX"": 0.0,
                                        ""ChildrenOffsetY"": 0.0,
                                        ""MediaFile"": null,
                                        ""IsMediaEnabled"": true
                                    },
                                    ""$type"": ""Rectangle""
                                }
                            ],
                            ""Name"": ""Artboard"",
                            ""PropertyValues"": {
                                ""Width"": 44.0,
                                ""Height"": 44.0,
                                ""StrokeWidth"": 1.0,
                                ""Radius"": 0.0,
                                ""IsStrokeEnabled"": false,
                                ""StrokeColor"": {
                                    ""Value"": ""#000000ff"",
                                    ""$type"": ""Color""
                                },
                                ""Color"": {
                                    ""Value"": ""#ffffff00"",
                                    ""$type"": ""Color""
                                },
                                ""IsProportionsLocked"": false,
                                ""Opacity"": 100.0,
                                ""IsLocked"": false,
                                ""ChildrenOffsetX"": 0.0,
                                ""ChildrenOffsetY"": 0.0,
                                ""MediaFile"": null,
                                ""IsMediaEnabled"": true
                            },
                            ""$type"": ""Artboard""
                        }
                    ],
                    ""Name"": ""Artboards"",
                    ""PropertyValues"": {
                    }
                },
                ""Properties"": {
                    ""ArtboardSize"": {
                        ""X"": 44.0,
                        ""Y"": 44.0
                    }
                },
                ""Version"": 2
            }
        },
        ""$type"": ""Items""
    },
    ""$type"": ""Clipboard""
}";       
        /// <summary>
        /// Clipboard text for a nested symbol that contains an image. Item b, 370 by 370 at the
        /// origin, points to symbol b. Symbol b's artboard holds a SymbolItem that points to symbol
        /// a, and symbol a's artboard holds a Rectangle whose MediaFile names a resource file.
        /// Symbols lists b before a, so the reference to a appears before a is defined. The Media
        /// section maps that ResourceFileName to a display Name and gives an absolute MediaFolder,
        /// while OriginalPath is the literal {0} and not a real path. Unlike SymbolItem, these
        /// objects also carry IsHidden.
        /// </summary>
        public static readonly string SymbolWithImage = @"f05d4253-0962-4e3a-9bdf-2fb34d724d5d|{
    ""SessionId"": ""f05d4253-0962-4e3a-9bdf-2fb34d724d5d"",
    ""Data"": {
        ""Items"": [
            {
                ""SymbolName"": ""b"",
                ""ArtboardIndex"": 0,
                ""Bindings"": [
                    {
                        ""Properties"": []
                    },
                    {
                        ""Properties"": []
                    }
                ],
                ""Actions"": {
                    ""Actions"": []
                },
                ""Children"": [],
                ""Name"": ""b"",
                ""PropertyValues"": {
                    ""SymbolChildrenOffset"": {
                        ""X"": 0.0,
                        ""Y"": 0.0,
                        ""$type"": ""Vector2""
                    },
                    ""SymbolSize"": {
                        ""X"": 370.0,
                        ""Y"": 370.0,
                        ""$type"": ""Vector2""
                    },
                    ""Color"": {
                        ""Value"": ""#00000000"",
                        ""$type"": ""Color""
                    },
                    ""SymbolName"": ""b"",
                    ""SelectedArtboard"": -1,
                    ""Width"": 370.0,
                    ""Height"": 370.0,
                    ""Anchor"": {
                        ""X"": 0.0,
                        ""Y"": 1.0,
                        ""$type"": ""Vector2""
                    },
                    ""X"": 0.0,
                    ""Y"": 0.0,
                    ""Horizontal"": ""Static"",
                    ""Vertical"": ""Static"",
                    ""Rotation"": 0.0,
                    ""IsProportionsLocked"": false,
                    ""Opacity"": 100.0,
                    ""IsHidden"": false,
                    ""IsLocked"": false,
                    ""MediaFile"": null,
                    ""IsMediaEnabled"": true
                },
                ""$type"": ""SymbolItem""
            }
        ],
        ""Symbols"": {
            ""b"": {
                ""Name"": ""b"",
                ""Artboards"": {
                    ""Actions"": {
                        ""Actions"": []
                    },
                    ""Children"": [
                        {
                            ""Actions"": {
                                ""Actions"": []
                            },
                            ""Children"": [
                                {
                                    ""SymbolName"": ""a"",
                                    ""ArtboardIndex"": 0,
                                    ""Bindings"": [
                                        {
                                            ""Properties"": []
                                        },
                                        {
                                            ""Properties"": []
                                        }
                                    ],
                                    ""Actions"": {
                                        ""Actions"": []
                                    },
                                    ""Children"": [],
                                    ""Name"": ""a"",
                                    ""PropertyValues"": {
                                        ""SymbolChildrenOffset"": {
                                            ""X"": 0.0,
                                            ""Y"": 0.0,
                                            ""$type"": ""Vector2""
                                        },
                                        ""SymbolSize"": {
                                            ""X"": 370.0,
                                            ""Y"": 370.0,
                                            ""$type"": ""Vector2""
                                        },
                                        ""Color"": {
                                            ""Value"": ""#00000000"",
                                            ""$type"": ""Color""
                                        },
                                        ""SymbolName"": ""a"",
                                        ""SelectedArtboard"": -1,
                                        ""Width"": 370.0,
                                        ""Height"": 370.0,
                                        ""Anchor"": {
                                            ""X"": 0.0,
                                            ""Y"": 1.0,
                                            ""$type"": ""Vector2""
                                        },
                                        ""X"": 0.0,
                                        ""Y"": 0.0,
                                        ""Horizontal"": ""Static"",
                                        ""Vertical"": ""Static"",
                                        ""Rotation"": 0.0,
                                        ""IsProportionsLocked"": false,
                                        ""Opacity"": 100.0,
                                        ""IsHidden"": false,
                                        ""IsLocked"": false,
                                        ""MediaFile"": null,
                                        ""IsMediaEnabled"": true
                                    },
                                    ""$type"": ""SymbolItem""
                                }
                            ],
                            ""Name"": ""Artboard"",
                            ""PropertyValues"": {
                                ""Width"": 370.0,
                                ""Height"": 370.0,
                                ""StrokeWidth"": 1.0,
                                ""Radius"": 0.0,
                                ""IsStrokeEnabled"": false,
                                ""StrokeColor"": {
                                    ""Value"": ""#000000ff"",
                                    ""$type"": ""Color""
                                },
                                ""Color"": {
                                    ""Value"": ""#ffffff00"",
                                    ""$type"": ""Color""
                                },
                                ""IsProportionsLocked"": false,
                                ""Opacity"": 100.0,
                                ""IsHidden"": false,
                                ""IsLocked"": false,
                                ""ChildrenOffsetX"": 0.0,
                                ""ChildrenOffsetY"": 0.0,
                                ""MediaFile"": null,
                                ""IsMediaEnabled"": true
                            },
                            ""$type"": ""Artboard""
                        }
                    ],
                    ""Name"": ""Artboards"",
                    ""PropertyValues"": {
                    }
                },
                ""Properties"": {
                    ""ArtboardSize"": {
                        ""X"": 370.0,
                        ""Y"": 370.0
                    }
                },
                ""Version"": 2
            },
            ""a"": {
                ""Name"": ""a"",
                ""Artboards"": {
                    ""Actions"": {
                        ""Actions"": []
                    },
                    ""Children"": [
                        {
                            ""Actions"": {
                                ""Actions"": []
                            },
                            ""Children"": [
                                {
                                    ""Bindings"": [
                                        {
                                            ""Properties"": []
                                        },
                                        {
                                            ""Properties"": []
                                        }
                                    ],
                                    ""Actions"": {
                                        ""Actions"": []
                                    },
                                    ""Children"": [],
                                    ""Name"": ""b583a51a27_370crop"",
                                    ""PropertyValues"": {
                                        ""Radius"": 0.0,
                                        ""IsStrokeEnabled"": false,
                                        ""StrokeWidth"": 1.0,
                                        ""StrokeColor"": {
                                            ""Value"": ""#000000ff"",
                                            ""$type"": ""Color""
                                        },
                                        ""Opacity"": 100.0,
                                        ""IsShadowEnabled"": false,
                                        ""ShadowX"": 5.0,
                                        ""ShadowY"": 5.0,
                                        ""ShadowBlur"": 5.0,
                                        ""ShadowColor"": {
                                            ""Value"": ""#000000ff"",
                                            ""$type"": ""Color""
                                        },
                                        ""Color"": {
                                            ""Value"": ""#ffffffff"",
                                            ""$type"": ""Color""
                                        },
                                        ""MaskChildren"": false,
                                        ""MaskVisible"": true,
                                        ""Anchor"": {
                                            ""X"": 0.0,
                                            ""Y"": 1.0,
                                            ""$type"": ""Vector2""
                                        },
                                        ""X"": 0.0,
                                        ""Y"": 0.0,
                                        ""Width"": 370.0,
                                        ""Height"": 370.0,
                                        ""Horizontal"": ""Static"",
                                        ""Vertical"": ""Static"",
                                        ""Rotation"": 0.0,
                                        ""IsProportionsLocked"": false,
                                        ""IsHidden"": false,
                                        ""IsLocked"": false,
                                        ""ChildrenOffsetX"": 0.0,
                                        ""ChildrenOffsetY"": 0.0,
                                        ""MediaFile"": ""de173731-73fe-44b0-9970-b26af26ef894.jpg"",
                                        ""IsMediaEnabled"": true
                                    },
                                    ""$type"": ""Rectangle""
                                }
                            ],
                            ""Name"": ""Artboard"",
                            ""PropertyValues"": {
                                ""Width"": 370.0,
                                ""Height"": 370.0,
                                ""StrokeWidth"": 1.0,
                                ""Radius"": 0.0,
                                ""IsStrokeEnabled"": false,
                                ""StrokeColor"": {
                                    ""Value"": ""#000000ff"",
                                    ""$type"": ""Color""
                                },
                                ""Color"": {
                                    ""Value"": ""#ffffff00"",
                                    ""$type"": ""Color""
                                },
                                ""IsProportionsLocked"": false,
                                ""Opacity"": 100.0,
                                ""IsHidden"": false,
                                ""IsLocked"": false,
                                ""ChildrenOffsetX"": 0.0,
                                ""ChildrenOffsetY"": 0.0,
                                ""MediaFile"": null,
                                ""IsMediaEnabled"": true
                            },
                            ""$type"": ""Artboard""
                        }
                    ],
                    ""Name"": ""Artboards"",
                    ""PropertyValues"": {
                    }
                },
                ""Properties"": {
                    ""ArtboardSize"": {
                        ""X"": 370.0,
                        ""Y"": 370.0
                    }
                },
                ""Version"": 2
            }
        },
        ""Media"": {
            ""MediaFolder"": ""C:\\Users\\sampleuser\\AppData\\Local\\Temp\\ca5eccf8-8e6e-4dea-91e3-18c0bc383e3a"",
            ""Resources"": [
                {
                    ""OriginalPath"": ""{0}"",
                    ""ResourceFileName"": ""de173731-73fe-44b0-9970-b26af26ef894.jpg"",
                    ""Name"": ""b583a51a27_370crop.jpg""
                }
            ]
        },
        ""$type"": ""Items""
    },
    ""$type"": ""Clipboard""
}";
        
    }
}
