# Coordinate-system database of the projection-library stand-in (stubs/ConstProjection/NativeMethods.cs).
# One record a line, its fields separated by ';'. Angles in degrees, lengths in metres.
# ellipsoid;name;semi-major axis;inverse flattening
# datum;name;ellipsoid;type (513 three-parameter, 515 seven-parameter, 517 WGS 1984);dX;dY;dZ;rX";rY";rZ";scale ppm
# zone;group;zone;type (2053 Mercator, 2062 Transverse Mercator, 2066 Lambert two parallels);datum (none: the user picks one);
#   default geoid;origin latitude;central meridian;scale;false easting;false northing;first parallel;second parallel
ellipsoid;WGS 1984;6378137;298.257223563
ellipsoid;GRS 1980;6378137;298.257222101
ellipsoid;Bessel 1841;6377397.155;299.1528128
ellipsoid;International 1924;6378388;297
datum;WGS 1984;WGS 1984;517;0;0;0;0;0;0;0
datum;ETRS 1989;GRS 1980;513;0;0;0;0;0;0;0
datum;DHDN;Bessel 1841;515;598.1;73.7;418.2;0.202;0.045;-2.455;6.7
datum;ED 1950;International 1924;513;-87;-98;-121;0;0;0;0
zone;UTM North;Zone 31 North;2062;WGS 1984;EGM96;0;3;0.9996;500000;0
zone;UTM North;Zone 32 North;2062;WGS 1984;EGM96;0;9;0.9996;500000;0
zone;UTM North;Zone 33 North;2062;WGS 1984;EGM96;0;15;0.9996;500000;0
zone;UTM South;Zone 33 South;2062;WGS 1984;EGM96;0;15;0.9996;500000;10000000
zone;UTM South;Zone 56 South;2062;WGS 1984;EGM96;0;153;0.9996;500000;10000000
zone;Germany;Gauss-Krueger 3;2062;DHDN;GCG2016;0;9;1;3500000;0
zone;France;Lambert 93;2066;ETRS 1989;RAF09;46.5;3;1;700000;6600000;49;44
zone;Local;Transverse Mercator;2062;;;0;0;1;0;0
zone;Local;Mercator;2053;;;0;0;1;0;0
