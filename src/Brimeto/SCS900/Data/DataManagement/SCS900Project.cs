/*
 * Maps a project root folder to a layout of site folders, each with a work order folder and a
 * design folder whose subfolders are individual designs. Path helpers combine the root with site
 * and item names, and the Create methods build the folders on demand. GetDesigns scans each design
 * subfolder, picks one design file by extension priority and builds SCS900Design records. The only
 * shared state is the root path, so calls can come in any order. Methods that call
 * Directory.GetFiles throw when the folder is missing, except GetWorkOrderFiles, which returns
 * null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.VclData;

namespace Brimeto.SCS900.Data.DataManagement
{
    public class SCS900Project
    {
        readonly string _projectPath;

        public string ProjectPath => _projectPath;

        /// <summary>
        /// The path is stored as given; it is neither checked nor created here.
        /// </summary>
        public SCS900Project(string projectPath)
        {
            _projectPath = projectPath;
        }

        /// <summary>
        /// Each call returns a new instance that wraps the same path; no instances are cached.
        /// </summary>
        public static SCS900Project GetProject(string projectPath)
        {
            return new SCS900Project(projectPath);
        }

        public string[] GetSitePaths()
        {
            return NLHelpers.GetDirectories(_projectPath);
        }

        public string[] GetSiteNames()
        {
            var paths = GetSitePaths();
            // Overwrites the returned array in place, cutting each full path down to its last
            // segment, so a site folder path such as root\SiteA becomes SiteA.
            for (int i = 0; i < paths.Length; i++)
            {
                paths[i] = Path.GetFileName(paths[i]);
            }

            return paths;
        }

        public string GetSitePath(string site)
        {
            return Path.Combine(_projectPath, site);
        }

        /// <summary>
        /// Directory.CreateDirectory also creates the missing site folder and does nothing for
        /// folders that already exist, so calling this twice is harmless.
        /// </summary>
        public string CreateSite(string site)
        {
            var sitePath = GetSitePath(site);

            var workorderPath = Path.Combine(sitePath, DmStringUtils.WorkorderFolderName);
            Directory.CreateDirectory(workorderPath);

            var designPath = Path.Combine(sitePath, DmStringUtils.DesignFolderName);
            Directory.CreateDirectory(designPath);

            return sitePath;
        }

        public string[] GetWorkOrderPaths(string site)
        {
            return NLHelpers.GetDirectories(GetWorkOrderFolder(site));
        }

        public string GetWorkOrderPath(string site, string workOrder)
        {
            return Path.Combine(GetWorkOrderFolder(site), workOrder);
        }

        public string CreateWorkOrder(string site, string workOrder)
        {
            var workorderPath = GetWorkOrderPath(site, workOrder);

            Directory.CreateDirectory(workorderPath);

            return workorderPath;
        }

        public string[] GetSiteFiles(string site)
        {
            var sitePath = GetSitePath(site);

            return Directory.GetFiles(sitePath);
        }

        public string[] GetWorkOrderFiles(string site, string workOrder)
        {
            var workOrderPath = GetWorkOrderPath(site, workOrder);
            // Returns null rather than throwing when the work order folder is missing, so callers
            // must check for null before using the result.
            if (! Directory.Exists(workOrderPath))
            {
                return null;
            }

            return Directory.GetFiles(workOrderPath);
        }

        public string[] GetDesignFiles(string site, string design)
        {
            var designPath = GetDesignPath(site, design);

            return Directory.GetFiles(designPath);
        }

        public SCS900Design[] GetDesigns(string site)
        {
            var designs = new List<SCS900Design>();
            var designPaths = NLHelpers.GetDirectories(GetDesignFolder(site));
            // Sorting gives the returned designs a stable order by folder path, whatever order the
            // file system lists the directories in.
            Array.Sort(designPaths);

            for (int i = 0; i < designPaths.Length; i++)
            {
                var files = Directory.GetFiles(designPaths[i]);

                // These defaults survive for a folder with no recognised file, which still yields
                // a design with NoDesign and a null filename unless the folder is excluded below.
                DesignType designType = DesignType.NoDesign;
                int count = 0;
                string designfile = null;
                bool bIsVcl = false;

                for (int j = 0; j < files.Length; ++j)
                {
                    string ext = Path.GetExtension(files[j]).ToLower();

                    // A .tin file always replaces any earlier choice, including an .rdxml file.
                    // For example, a.rdxml followed by b.tin gives b.tin as a SurfaceDesign with
                    // count 2, so MultiDesignFiles is true.
                    if (ext == ".tin")
                    {
                        designfile = files[j];
                        designType = DesignType.SurfaceDesign;

                        ++count;
                    }
                    else if (ext == ".rdxml")
                    {
                        if (designfile == null)
                        {
                            designfile = files[j];
                            designType = DesignType.RoadDesign;
                        }

                        ++count;
                    }
                    else if (ext == DmStringUtils.VclDcExtension)
                    {
                        // With VCL support on, the first matching file is counted and the scan
                        // stops at once, so files listed after it are not examined. Setting bIsVcl
                        // to false here also clears a flag raised earlier by an .rd13dsgn file.
                        if (GCDocumentManager.Instance.IsVclSupportEnabled)
                        {
                            if (designfile == null)
                            {
                                designfile = files[j];
                                designType = DesignType.VclDesign;
                            }

                            bIsVcl = false;
                            ++count;
                            break;
                        }
                        else if (GCDocumentManager.Instance.IsBNABuild)
                        {
                            if (files[j].ToLower().EndsWith(DmStringUtils.VclDcExtensionAlign) == true)
                            {
                                if (designfile == null)
                                {
                                    designfile = files[j];
                                    designType = DesignType.VclDesign;
                                }

                                bIsVcl = false;
                                ++count;
                                break;
                            }
                        }
                        else
                        {
                            // When neither mode applies, a VCL file flags the whole folder for
                            // exclusion from the result.
                            bIsVcl = true;
                        }
                    }
                    else if (ext == ".rd13dsgn")
                    {
                        bIsVcl = true;
                    }
                }

                // This fallback runs only when no primary file was found. The second loop
                // overwrites a choice from the first, so a folder with x.fdt and y.dxf ends up as
                // a StakeoutDesign using y.dxf, with count 2.
                if (designfile == null)
                {
                    for (int j = 0; j < files.Length; j++)
                    {
                        var xextension = Path.GetExtension(files[j]).ToLower();

                        if (xextension == ".fdt")
                        {
                            designfile = files[j];
                            designType = DesignType.SurfaceDesign;
                            ++count;
                            break;
                        }
                    }
                    for (int j = 0; j < files.Length; j++)
                    {
                        var extension = Path.GetExtension(files[j]).ToLower();

                        if ((extension == ".agi") || (extension == ".dxf"))
                        {
                            designfile = files[j];
                            designType = DesignType.StakeoutDesign;
                            ++count;
                            break;
                        }
                    }
                }

                // Flagged folders are left out entirely, while all other folders are added even
                // without a design file.
                if (bIsVcl == false)
                {
                    // Only the folder's last segment is stored as Folder, and a count above one
                    // sets MultiDesignFiles.
                    var design = new SCS900Design(Path.GetFileName(designPaths[i]), designfile, designType, (count > 1));
                    designs.Add(design);
                }
            }

            return designs.ToArray();
        }

        public string GetDesignPath(string site, string design)
        {
            return Path.Combine(GetDesignFolder(site), design);
        }

        public string CreateDesign(string site, string design)
        {
            var designPath = GetDesignPath(site, design);

            Directory.CreateDirectory(designPath);

            return designPath;
        }

        /// <summary>
        /// These two helpers fix the site layout, with the work order and design folders as
        /// fixed-name children of the site folder, which every site-relative path above depends on.
        /// </summary>
        private string GetWorkOrderFolder(string siteName)
        {
            var site = GetSitePath(siteName);
            return Path.Combine(site, DmStringUtils.WorkorderFolderName);
        }

        private string GetDesignFolder(string siteName)
        {
            var site = GetSitePath(siteName);
            return Path.Combine(site, DmStringUtils.DesignFolderName);
        }
    }
}
